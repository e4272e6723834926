using System;
using System.IO;
using TELRELIN.GameData;
using Xunit;

/// <summary>Loads every shipped table (Oblefen/Resources/ResDATA/XML) through _GAMEDATA_.LoadTable.</summary>
public static class ShippedGameData
{
    public static string XmlFolder()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, "Oblefen", "Resources", "ResDATA", "XML");
            if (Directory.Exists(p))
                return p;
        }
        throw new DirectoryNotFoundException("ResDATA/XML");
    }

    public static void Load()
    {
        string folder = XmlFolder();
        foreach (string name in _GAMEDATA_.TableNames)
            Assert.True(_GAMEDATA_.LoadTable(name, File.ReadAllText(Path.Combine(folder, name + ".xml"))), name);
        _WAVEDATA_.Fill_MAPDATA_();
        _WAVEDATA_.Fill_ITEMDATA_();
    }
}

/// <summary>The game-data tests share the static tables, so they run one at a time.</summary>
[CollectionDefinition("GameData", DisableParallelization = true)]
public class GameDataCollection { }
