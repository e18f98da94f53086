// Stands in for the NoodleNewsClient plugin: the more-games page.
using UnityEngine;

public static class NoodleNewsClient
{
    public static void ShowMoreGames()
    {
        Engine.Print("More games page requested");
    }
}
