/*
 * Declares data shapes for genre event JSON: DateGenre wraps an array of InfoGenre records whose
 * fields are all strings.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

[Serializable]
class DateGenre
{
    public InfoGenre[] infos;
}

[Serializable]
class InfoGenre
{
    public string icon;
    public string location;
    public string name;
    public string start1;
    public string description;
    public string id;
    public string Shortdesc;
    public string ide;
}

/// <summary>
/// Unlike the two types above, this one has no Serializable attribute.
/// </summary>
class InfoGenre1
{
    public string ide;
}
