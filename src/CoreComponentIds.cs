/// <summary>
/// Gives each component kind a fixed integer id from 0 to 25 and keeps two lookup tables indexed by
/// those same ids: a display name and the System.Type of the component class. An id's value is its
/// position in both arrays, so the constants and the two arrays must stay in the same order and
/// have the same length. Inserting a component in the middle shifts every later id and every later
/// array entry together.
/// </summary>
public static class CoreComponentIds {

    public const int Board = 0;
    public const int BoardEntities = 1;
    public const int Box = 2;
    public const int Childs = 3;
    public const int Color = 4;
    public const int ColorID = 5;
    public const int Destroy = 6;
    public const int Fen = 7;
    public const int Flip = 8;
    public const int Grid = 9;
    public const int GridSize = 10;
    public const int InBoard = 11;
    public const int LocalPosition = 12;
    public const int Moveable = 13;
    public const int Name = 14;
    public const int Parent = 15;
    public const int Piece = 16;
    public const int PiecesEntities = 17;
    public const int Position = 18;
    public const int Prefab = 19;
    public const int PrefabChild = 20;
    public const int Scale = 21;
    public const int Sprite = 22;
    public const int Tick = 23;
    public const int Type = 24;
    public const int View = 25;

    /// <summary>
    /// The count of ids, one past the highest id (View = 25), and the length of both arrays; adding
    /// a component means raising it.
    /// </summary>
    public const int TotalComponents = 26;

    /// <summary>
    /// componentNames[id] is the name for that id; for example, Fen is 7 and "Fen" is the eighth
    /// entry, so componentNames[Fen] == "Fen".
    /// </summary>
    public static readonly string[] componentNames = {
        "Board",
        "BoardEntities",
        "Box",
        "Childs",
        "Color",
        "ColorID",
        "Destroy",
        "Fen",
        "Flip",
        "Grid",
        "GridSize",
        "InBoard",
        "LocalPosition",
        "Moveable",
        "Name",
        "Parent",
        "Piece",
        "PiecesEntities",
        "Position",
        "Prefab",
        "PrefabChild",
        "Scale",
        "Sprite",
        "Tick",
        "Type",
        "View"
    };

    /// <summary>
    /// Same order as the names, so componentTypes[Piece] is typeof(Components.Piece); a misordered
    /// entry would pair an id with the wrong class.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(Components.Board),
        typeof(Components.BoardEntities),
        typeof(Components.Box),
        typeof(Components.Childs),
        typeof(Components.Color),
        typeof(Components.ColorID),
        typeof(Components.Destroy),
        typeof(Components.Fen),
        typeof(Components.Flip),
        typeof(Components.Grid),
        typeof(Components.GridSize),
        typeof(Components.InBoard),
        typeof(Components.LocalPosition),
        typeof(Components.Moveable),
        typeof(Components.Name),
        typeof(Components.Parent),
        typeof(Components.Piece),
        typeof(Components.PiecesEntities),
        typeof(Components.Position),
        typeof(Components.Prefab),
        typeof(Components.PrefabChild),
        typeof(Components.Scale),
        typeof(Components.Sprite),
        typeof(Components.Tick),
        typeof(Components.Type),
        typeof(Components.View)
    };
}
