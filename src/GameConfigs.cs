/*
 * Static game data kept in parallel arrays: vehicle names with their gold and pearl prices, the
 * level names, and one-entry free-map tables, plus some numeric constants. The GetXID methods turn
 * a name into an index by linear search, and that index reads the matching slot in the parallel
 * arrays. Every array here is a public mutable static, so all callers share it and any of them can
 * change it.
 */
using UnityEngine;

public class GameConfigs
{
    /// <summary>
    /// Index order defines the vehicle ID, so BusPrices and BusPearlPrices must keep 39 entries in
    /// this same order; inserting a name shifts every later ID.
    /// </summary>
    public static string[] Busses = new string[] {
        "golf",
        "golf_special",
        "old car 1",
        "arteon",
        "fiat",
        "m4",
        "m4_special",
        "old car 2",
        "old car 2_special",
        "corvette",
        "mercedes coupe",
        "subaru_special",
        "q7",
        "old_mustang",
        "mustang",
        "c180",
        "c180_venom",
        "tesla",
        "urus",

        "camaro",
        "panamera",
        "760li",
        "760li_venom",
        "gle",
        "x6",
        "x6_venom",
        "range rover",
        "volvo",
        "escalade",
        "escalade_venom",
        "escalade_west coast",
        "maybach",
        "rolls royce",
        "rolls royce_special",
        "i8",
        "laferrari",
        "veneno",
        "aventador",
        "chiron"
    };

    /// <summary>
    /// Gold price per vehicle, read by the ID from GetBusID; for example m4 is index 5 and costs
    /// 59000, while m4_special at index 6 has 0 here and 800 in BusPearlPrices.
    /// </summary>
    public static int[] BusPrices = new int[] {
         0,
         0,
         25000,
         29000,
         0,
         59000,
         0,
         88000,
         0,
         120000,
         120000,
         0,
         160000,
         190000,
         0,
         200000,
         0,
         205000,
         0,
         210000,
         230000,
         250000,
         0,
         290000,
         290000,
         0,
         290000,
         290000,
         290000,
         310000,
         0,
         0,
         320000,
         0,
         350000,
         0,
         2000000,
         1900000,
         2300000
    };


    /// <summary>
    /// Pearl price per vehicle at the same index as Busses; golf at index 0 is zero in both price
    /// arrays.
    /// </summary>
    public static int[] BusPearlPrices = new int[] {
        0,
        350,
        0,
        0,
        370,
        0,
        800,
        0,
        950,
        0,
        0,
        1900,
        0,
        0,
        3000,
        0,
        2900,
        0,
        3000,
        0,
        0,
        0,
        4000,
        0,
        0,
        4200,
        0,
        0,
        0,
        0,
        4500,
        4500,
        0,
        5000,
        0,
        8000,
        0,
        0,
        0
    };


    /// <summary>
    /// Returns the Levels array itself rather than a copy, so a level ID is also a scene index.
    /// </summary>
    public static string[] Scenes => Levels;

    /// <summary>
    /// FreeMaps, FreeMapScenes, FreeMapOpenLevel and FreeMapPrices line up by the GetFreeMapID
    /// index: map "1" is ID 0, costs 5000 and pairs with st1.
    /// </summary>
    public static string[] FreeMaps = new string[] { "1" };

    public static string[] FreeMapScenes = new string[] { "1" };

    public static string[] FreeMapOpenLevel = new string[] { "st1" };

    public static string MainMenuScene = "0-MENU";

    public static int[] FreeMapPrices = new int[] { 5000 };

    /// <summary>
    /// Level counts per prefix block, matching the 24 st, 20 ti, 20 ha and 20 co names in Levels.
    /// </summary>
    public const int StSonLevel = 24;
    public const int TiSonLevel = 20;
    public const int HaSonLevel = 20;
    public const int CoSonLevel = 20;

    /// <summary>
    /// The 84 names sit in four contiguous blocks, so IDs run st 0–23, ti 24–43, ha 44–63 and co
    /// 64–83; for example GetLevelID("ti1") returns 24.
    /// </summary>
    public static string[] Levels = new string[]
    {
        "st1",
        "st2",
        "st3",
        "st4",
        "st5",
        "st6",
        "st7",
        "st8",
        "st9",
        "st10",
        "st11",
        "st12",
        "st13",
        "st14",
        "st15",
        "st16",
        "st17",
        "st18",
        "st19",
        "st20",
        "st21",
        "st22",
        "st23",
        "st24",

        "ti1",
        "ti2",
        "ti3",
        "ti4",
        "ti5",
        "ti6",
        "ti7",
        "ti8",
        "ti9",
        "ti10",
        "ti11",
        "ti12",
        "ti13",
        "ti14",
        "ti15",
        "ti16",
        "ti17",
        "ti18",
        "ti19",
        "ti20",

        "ha1",
        "ha2",
        "ha3",
        "ha4",
        "ha5",
        "ha6",
        "ha7",
        "ha8",
        "ha9",
        "ha10",
        "ha11",
        "ha12",
        "ha13",
        "ha14",
        "ha15",
        "ha16",
        "ha17",
        "ha18",
        "ha19",
        "ha20",

        "co1",
        "co2",
        "co3",
        "co4",
        "co5",
        "co6",
        "co7",
        "co8",
        "co9",
        "co10",
        "co11",
        "co12",
        "co13",
        "co14",
        "co15",
        "co16",
        "co17",
        "co18",
        "co19",
        "co20"
    };


     /// <summary>
     /// Evaluates to 66 during static initialization.
     /// </summary>
     public static int BirAracIcinToplamMaterialSayisi = 33 + 22 + 11;

    public static string[] DontOpenWithNext = new string[] { "1", "FunMap1", "FunMap4" };


    public static float texturePriceRate = 0.1f;
    public static float colorPriceRate = 0.05f;

    /// <summary>
    /// Returns the first index whose name equals the argument by case-sensitive ordinal comparison,
    /// or -1 when none does, including for null.
    /// </summary>
    public static int GetBusID(string name)
    {
        for (int i = 0; i < Busses.Length; i++)
            if (name == Busses[i])
                return i;

        return -1;
    }

    public static int GetLevelID(string name)
    {
        for (int i = 0; i < Levels.Length; i++)
            if (name == Levels[i])
                return i;

        return -1;
    }

    /// <summary>
    /// Returns -1 when the name is not a free map.
    /// </summary>
    public static int GetFreeMapID(string name)
    {
        for (int i = 0; i < FreeMaps.Length; i++)
            if (name == FreeMaps[i])
                return i;

        return -1;
    }
}
