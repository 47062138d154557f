using System.Collections.Generic;

//Концерт жанра из сохраненного списка (GenrePanel: поля через '@', концерты через '#')
class ListGenre : InfoGenre
{
    public ListGenre(List<string> concerts, int number)
    {
        string[] fields = concerts[number].Split('@');
        icon = fields[0];
        location = fields[1];
        name = fields[2];
        start1 = fields[3];
        description = fields[4];
        id = fields[5];
        Shortdesc = "";
    }
}
