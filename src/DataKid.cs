/*
 * Serializable containers for JsonUtility: DataKid and DataKidM each wrap an InfoKid array, under
 * different field names, of plain string records.
 */
using UnityEngine;
using System;
[Serializable]
class DataKid
{
    public InfoKid[] infos;
}
[Serializable]
class DataKidM
{
    public InfoKid[] infos2;
}
[Serializable]
class InfoKid
{

    public string icon;
    public string location;

    public string name;
    public string start1;
    public string description;
    public string id;
    public string Shortdeck;
    public string introtext;

}
