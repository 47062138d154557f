/*
 * Serializable data shapes: Izmenenya wraps an array field infos of InfoIzm records, each carrying
 * one fulltext string.
 */
using MySql.Data.MySqlClient;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.Scripts
{
    [Serializable]
    class Izmenenya
    {
        public InfoIzm[] infos;
    }
    [Serializable]
    class InfoIzm
    {
        public string fulltext;
    }
}
