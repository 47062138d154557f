/*
 * Serializable shapes for a concert list wrapped under infos; JsonUtility fills each field from
 * the JSON key of the same name.
 */
using System;

[Serializable]
class DataConcert
{
    public InfoConcert[] infos;
}


[Serializable]
class InfoConcert
{
    public string icon;
    public string location;
    public string name;
    public string start1;
    public string description;
    public string id;
    public string Shortdeck;
    public string idspb;
    public string season;
}
