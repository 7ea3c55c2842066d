/*
 * Builds folder path strings for dress-up and makeup category icons, and holds fixed outfit and
 * couple-name tables. Both path methods only build strings: they pick a gender prefix, map or
 * adjust the category text, and put a fixed UI folder in front, so callers get paths such as
 * "UI/du/du_girl_dress" without touching any state. The outfit tables and the name list are static
 * and shared by every caller. readonly only stops the fields being reassigned; the lists
 * themselves can still be changed at run time.
 */
using Game.Makeup;
using System.Collections.Generic;

public class BasicDataConfig
{
    /// <summary>
    /// Builds the dress-up category folder path by joining a gender prefix to the category text.
    /// The secondary flag matters only for girls, and only swaps the prefix to bridesmaid for the
    /// dress and bouquets categories; the boy branch ignores it. Example: (true, true, "dress")
    /// gives "UI/du/du_bridesmaid_dress", while (true, true, "shoes") stays "UI/du/du_girl_shoes".
    /// </summary>
    public static string GetDUCategorySpritePath(
        bool isGirl,
        bool issceondry,
        string category
    )
    {
        string folderName = string.Empty;
        if (!isGirl)
        {
            folderName = string.Format("du_boy_{0}", category);
        }
        else
        {
            folderName = string.Format("du_girl_{0}", category);
            if (issceondry)
            {
                // Equals is called on category, so a null category throws here, though only on the
                // girl-and-secondary path. The match is case-sensitive, so "Dress" keeps the girl
                // prefix.
                if (category.Equals("dress") || category.Equals("bouquets"))
                {
                    folderName = string.Format("du_bridesmaid_{0}", category);
                }
            }
        }
        return string.Format("UI/du/{0}", folderName);
    }

    /// <summary>
    /// Maps a makeup category to its folder stem and returns the makeup UI path for that gender.
    /// Example: (false, Beard) gives "UI/mu/mu_boy_beards", and (true, Eyecolor) gives
    /// "UI/mu/mu_girl_eye".
    /// </summary>
    public static string GetMUCategoryPath(
        bool isGirl,
        GameMakeupCategory category
    )
    {
        string str = string.Empty;
        // Stems do not follow the enum names: Eyebrow becomes brow, Eyecolor becomes eye and Beard
        // becomes the plural beards, so renaming folders means editing this switch. Any category
        // not listed leaves the stem empty, which gives a path ending in a bare underscore such as
        // "UI/mu/mu_girl_".
        switch (category)
        {
            // Hair and HairBoy share one stem, and only the prefix below separates the genders, so
            // HairBoy with isGirl true still yields the girl hair folder.
            case GameMakeupCategory.Hair:
            case GameMakeupCategory.HairBoy:
                {
                    str = "hair";
                    break;
                }
            case GameMakeupCategory.Beard:
                {
                    str = "beards";
                    break;
                }
            case GameMakeupCategory.Eyebrow:
                {
                    str = "brow";
                    break;
                }
            case GameMakeupCategory.Moustache:
                {
                    str = "moustache";
                    break;
                }
            case GameMakeupCategory.Eyelash:
                {
                    str = "eyelash";
                    break;
                }
            case GameMakeupCategory.Eyecolor:
                {
                    str = "eye";
                    break;
                }
            case GameMakeupCategory.Lipstick:
                {
                    str = "lipstick";
                    break;
                }
        }
        string folderName = string.Empty;
        if (!isGirl)
        {
            folderName = string.Format("mu_boy_{0}", str);
        }
        else
        {
            folderName = string.Format("mu_girl_{0}", str);
        }
        return string.Format("UI/mu/{0}", folderName);
    }


    /// <summary>
    /// Starter girl outfits. Each inner list is one outfit, given as the item ids worn together,
    /// and the outer index is the outfit's position. Outfits hold one to three items, and ids
    /// repeat across outfits: girl_bottom_009 is used by the last four, and girl_top_011 appears
    /// both inside the ninth outfit and as part of the eleventh.
    /// </summary>
    public static readonly List<List<string>> BasicSuit_girl = new List<List<string>>
        {
            new List<string> { "girl_dress_001" },
            new List<string> { "girl_dress_002" },
            new List<string> { "girl_dress_003" },
            new List<string> { "girl_top_004", "girl_bottom_004" },
            new List<string> { "girl_top_005", "girl_bottom_005" },
            new List<string> { "girl_top_006", "girl_bottom_006" },
            new List<string> { "girl_top_007", "girl_bottom_007" },
            new List<string> { "girl_dress_008" },
            new List<string> { "girl_outfitter_009", "girl_top_011", "girl_bottom_009" },
            new List<string> { "girl_outfitter_010", "girl_top_010", "girl_bottom_009" },
            new List<string> { "girl_top_011", "girl_bottom_009" },
            new List<string> { "girl_top_012", "girl_bottom_009" }
        };

    /// <summary>
    /// Starter boy outfits, in the same shape as the girl table. Two outfits are a single suit
    /// item. The last four all share boy_bottom_009, and the ninth to eleventh differ only by their
    /// outfitter item on top of boy_top_009.
    /// </summary>
    public static readonly List<List<string>> BasicSuit_boy = new List<List<string>>
        {
            new List<string> { "boy_top_001", "boy_bottom_001" },
            new List<string> { "boy_top_002", "boy_bottom_002" },
            new List<string> { "boy_top_003", "boy_bottom_003" },
            new List<string> { "boy_top_004", "boy_bottom_004" },
            new List<string> { "boy_top_005", "boy_bottom_005" },
            new List<string> { "boy_suit_006"},
            new List<string> { "boy_suit_007"},
            new List<string> { "boy_top_008", "boy_bottom_008" },
            new List<string> { "boy_outfitter_009", "boy_top_009", "boy_bottom_009" },
            new List<string> { "boy_outfitter_010", "boy_top_009", "boy_bottom_009" },
            new List<string> { "boy_outfitter_011", "boy_top_009", "boy_bottom_009" },
            new List<string> { "boy_top_012", "boy_bottom_009" }
        };

    /// <summary>
    /// Hyphenated surname pairs kept as one list of plain strings. Entries are not unique, because
    /// at least one pair occurs twice. The count is therefore larger than the number of distinct
    /// names, and if an entry is picked by uniform index, a repeated pair is twice as likely as any
    /// other.
    /// </summary>
    public static readonly List<string> coupleNames = new List<string>
        {
            "MacDonald-Berger",
            "Partee-Moore",
            "Wendt-Adaway",
            "Rather-Grim",
            "Jaeger-Meister",
            "Gowen-Geter",
            "Weener-Whipple",
            "Moore-Bacon",
            "Crapp-Beer",
            "Poore-Sapp",
            "Shaver-Nicely",
            "Speedy-Zieper",
            "Stoker-Dailey",
            "Wanamaker-Popp",
            "Gorey-Butcher",
            "House-Reckker",
            "Sharp-Payne",
            "Johnson-Holder",
            "Appel-Bottum",
            "Smith-Wesson",
            "Black-White",
            "Robinson-Cruise",
            "Richards-Reed",
            "Key-Holder",
            "Longe-Strokes",
            "Price-Wright",
            "Smith-Anderson",
            "Palm-Henderson",
            "Bell-Ringer",
            "Baker-Cook",
            "Gray-Oldman",
            "Brown-Flores",
            "Best-Everr",
            "Geter-Quick",
            "Hardy-Harr",
            "Looney-Ward",
            "Young-Love",
            "Wright-Turner",
            "Wand-Potter",
            "Sharpe-Shooter",
            "Steele-Peter",
            "Watson-Holmes",
            "Golden-Silvers",
            "Michael-Myers",
            "Griffin-Hunter",
            "Clark-Kent",
            "Hughes-Wood",
            "Woods-Burns",
            "Alexander-Bell",
            "Miles-Moralez",
            "Craig-Ferguson",
            "Graves-Digger",
            "Oldman-Newman",
            "Page-Turner",
            "Sharpe-Taylor",
            "Swift-Runner",
            "Bullock-Sender",
            "Wells-Digger",
            "Cruz-Shipp",
            "Frazier-Ali",
            "Miller-Davis",
            "Hanks-Wilson",
            "Anderson-Garcia",
            "Clark-Lewis",
            "Hall-Walker",
            "Wright-Lopez",
            "Smith-Adams",
            "Hill-Nelson",
            "Perez-Carter",
            "Roberts-Mitchell",
            "Adams-Baker",
            "Green-Black",
            "Phillips-Turner",
            "Stewart-Collins",
            "Evans-Rogers",
            "Walker-Morgan",
            "Daniels-Bailey",
            "Rivera-Ocean",
            "Cooper-Campbell",
            "Richardson-Ward",
            "Torres-Gray",
            "Peterson-Brooks",
            "Bell-Watson",
            "Coleman-Henderson",
            "Barnes-Jenkins",
            "Kelly-Wood",
            "Perry-Powell",
            "Jenkins-Patterson",
            "Butler-Washington",
            "Fitz-Simmons",
            "Simmons-Foster",
            "Castillo-Gonzales",
            "Wood-Sanders",
            "Bennet-Price",
            "Powell-Long",
            "Foster-Perry",
            "Russel-Griffin",
            "Hayes-Hughes",
            "Ford-Coleman",
            "Griffin-Hamilton",
            "Graham-Myers",
            "Myers-Sullivan",
            "Teller-Jillette",
            "Coleman-Wallace",
            "Wallace-West",
            "Jordan-Peterson",
            "Owens-Butler",
            "Wilson-Reynolds",
            "Fisher-King",
            "Ellis-Harrison",
            "Gibson-Ford",
            "Cruz-Marshall",
            "Diaz-McGregor",
            "Ortiz-Murray",
            "Parker-Webb",
            "Porter-Hunter",
            "Hicks-Crawford",
            "Simpson-Groening",
            "Mason-Stevens",
            "Phillips-Turner",
            "Evans-Gray",
            "Kelly-Phillips",
            "Gonzales-Russel",
            "Griffin-Rogers",
            "Warren-Porter",
            "Dixon-Reyes",
            "Tucker-Marshall",
            "Burns-Shaw",
            "Palmer-Daniels",
            "Hudson-Spenser",
            "Harrison-Stone",
            "Ferguson-Knight",
            "Knight-Greene",
            "Hunt-Rice",
            "Grant-Gold",
            "Rose-Gold",
            "Hudson-Perkins",
            "Stephens-Payne",
            "Tyler-Perry",
            "Pierce-Knight",
            "Pierce-Matthews",
            "Johnson-Arnold",
            "Arnold-Stone",
            "Willis-Spenser",
            "Andrews-Wagner",
            "Hill-Walker",
            "Walker-Lee",
            "Lee-Young",
            "Young-Martinez",
            "Martinez-Clark",
            "Lewis-Garcia",
            "Adams-Moore",
            "Martin-Harris",
            "Thomas-Jackson",
            "Jackson-Moore",
            "Taylor-Anderson",
            "Miller-White",
            "White-Hall",
            "Allen-Young",
            "Smith-Bell",
            "Rogers-Smith",
            "Smith-Cooper",
            "Smith-Richardson",
            "Johnson-Miller",
            "Smith-Johnson",
            "Smith-Jackson",
            "Jackson-Johnson",
            "Clark-Smith",
            "Lewis-Johnson",
            "Alderson-Lee",
            "Allen-Hernandez",
            "Hernandez-Garcia",
            "Thompson-Lee",
            "Thomas-King",
            "Lopez-Hill",
            "Scott-Green",
            "Green-White",
            "Adams-Nelson",
            "Nelson-Hall",
            "Hall-Robinson",
            "Clark-Brown",
            "Miller-Wilson",
            "Wilson-Miller",
            "Taylor-Hill",
            "Davis-Williams",
            "Williams-Jones",
            "Jones-White",
            "Jones-Martin",
            "Clark-Thomas",
            "Lee-Harris",
            "Long-Hughes",
            "Foster-Bryant",
            "Russel-Jenkins",
            "Ross-Barnes",
            "Wood-Price",
            "Kelly-Gray",
            "Myers-Ford",
            "Graham-Lee",
            "Boyd-Mason",
            "Kennedy-Bush"
        };
}
