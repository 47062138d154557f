using System.Collections.Generic;

//Концерт жанра из сохраненного списка (GenrePanel: поля через '@', концерты через '#')
public class ListGenre
{
    public string icon;
    public string location;
    public string name;
    public string start1;
    public string description;
    public string id;
    public string Shortdesc = "";

    public ListGenre(List<string> concerts, int number)
    {
        string[] fields = concerts[number].Split('@');
        icon = fields[0];
        location = fields[1];
        name = fields[2];
        start1 = fields[3];
        description = fields[4];
        id = fields[5];
    }
}
