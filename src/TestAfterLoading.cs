//Флаг возврата на главную сцену: главная страница загружается снова
public class TestAfterLoading
{
    public static bool IsLoad;

    public static void Off()
    {
        IsLoad = false;
    }
}
