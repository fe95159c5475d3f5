/// <summary>
/// Provides one lazily built Entitas matcher per core component, each selecting entities that have
/// that single component. Each getter checks its static field and, on first use, builds an AllOf
/// matcher from the component's index in CoreComponentIds, attaches the shared componentNames array
/// and caches it, so every later call returns the same instance. The cast to Entitas.Matcher is
/// needed because componentNames is set on the concrete class, not through the IMatcher interface.
/// </summary>
public class CoreMatcher {

    /// <summary>
    /// Each of these static fields starts null and is filled by its getter the first time it is
    /// read; nothing here resets them.
    /// </summary>
    static Entitas.IMatcher _matcherBoardEntities;

    static Entitas.IMatcher _matcherBoard;

    static Entitas.IMatcher _matcherBox;

    static Entitas.IMatcher _matcherChilds;

    static Entitas.IMatcher _matcherColor;

    static Entitas.IMatcher _matcherColorID;

    static Entitas.IMatcher _matcherDestroy;

    static Entitas.IMatcher _matcherFen;

    static Entitas.IMatcher _matcherFlip;

    static Entitas.IMatcher _matcherGrid;

    static Entitas.IMatcher _matcherGridSize;

    static Entitas.IMatcher _matcherInBoard;

    static Entitas.IMatcher _matcherLocalPosition;

    static Entitas.IMatcher _matcherMoveable;

    static Entitas.IMatcher _matcherName;

    static Entitas.IMatcher _matcherParent;

    static Entitas.IMatcher _matcherPiece;

    static Entitas.IMatcher _matcherPiecesEntities;

    static Entitas.IMatcher _matcherPosition;

    static Entitas.IMatcher _matcherPrefabChild;

    static Entitas.IMatcher _matcherPrefab;

    static Entitas.IMatcher _matcherScale;

    static Entitas.IMatcher _matcherSprite;

    static Entitas.IMatcher _matcherTick;

    static Entitas.IMatcher _matcherType;

    static Entitas.IMatcher _matcherView;

    /// <summary>
    /// Selects entities carrying a BoardEntities component, the cell array that PieceFactory
    /// indexes by row and column.
    /// </summary>
    public static Entitas.IMatcher BoardEntities {
        get {
            if (_matcherBoardEntities == null) {
                // AllOf with one index means the entity needs just this component; any other
                // components it has do not affect the match.
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.BoardEntities);
                // Attaching the shared names array lets the matcher describe itself with component
                // names rather than bare indices.
                matcher.componentNames = CoreComponentIds.componentNames;
                // The field is assigned only after the names are attached, so later callers get
                // the fully set-up instance.
                _matcherBoardEntities = matcher;
            }

            return _matcherBoardEntities;
        }
    }

    /// <summary>
    /// Selects entities with a Board component, which holds row and column counts, placement and
    /// size.
    /// </summary>
    public static Entitas.IMatcher Board {
        get {
            if (_matcherBoard == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Board);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherBoard = matcher;
            }

            return _matcherBoard;
        }
    }

    /// <summary>
    /// Selects entities with a Box, the width and height that pieces copy from their cell.
    /// </summary>
    public static Entitas.IMatcher Box {
        get {
            if (_matcherBox == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Box);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherBox = matcher;
            }

            return _matcherBox;
        }
    }

    public static Entitas.IMatcher Childs {
        get {
            if (_matcherChilds == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Childs);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherChilds = matcher;
            }

            return _matcherChilds;
        }
    }

    /// <summary>
    /// Matches the Color component class of this program, not UnityEngine.Color.
    /// </summary>
    public static Entitas.IMatcher Color {
        get {
            if (_matcherColor == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Color);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherColor = matcher;
            }

            return _matcherColor;
        }
    }

    public static Entitas.IMatcher ColorID {
        get {
            if (_matcherColorID == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.ColorID);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherColorID = matcher;
            }

            return _matcherColorID;
        }
    }

    /// <summary>
    /// Matches the field-less Destroy flag, so an entity qualifies just by having it.
    /// </summary>
    public static Entitas.IMatcher Destroy {
        get {
            if (_matcherDestroy == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Destroy);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherDestroy = matcher;
            }

            return _matcherDestroy;
        }
    }

    public static Entitas.IMatcher Fen {
        get {
            if (_matcherFen == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Fen);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherFen = matcher;
            }

            return _matcherFen;
        }
    }

    /// <summary>
    /// Matches the field-less Flip flag, so an entity qualifies just by having it.
    /// </summary>
    public static Entitas.IMatcher Flip {
        get {
            if (_matcherFlip == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Flip);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherFlip = matcher;
            }

            return _matcherFlip;
        }
    }

    /// <summary>
    /// Selects entities with a row and column; CreatePiece gives one to every piece it builds.
    /// </summary>
    public static Entitas.IMatcher Grid {
        get {
            if (_matcherGrid == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Grid);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherGrid = matcher;
            }

            return _matcherGrid;
        }
    }

    public static Entitas.IMatcher GridSize {
        get {
            if (_matcherGridSize == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.GridSize);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherGridSize = matcher;
            }

            return _matcherGridSize;
        }
    }

    public static Entitas.IMatcher InBoard {
        get {
            if (_matcherInBoard == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.InBoard);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherInBoard = matcher;
            }

            return _matcherInBoard;
        }
    }

    /// <summary>
    /// Matches LocalPosition, which pieces copy from their cell, and is separate from the Position
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher LocalPosition {
        get {
            if (_matcherLocalPosition == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.LocalPosition);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherLocalPosition = matcher;
            }

            return _matcherLocalPosition;
        }
    }

    public static Entitas.IMatcher Moveable {
        get {
            if (_matcherMoveable == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Moveable);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherMoveable = matcher;
            }

            return _matcherMoveable;
        }
    }

    public static Entitas.IMatcher Name {
        get {
            if (_matcherName == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Name);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherName = matcher;
            }

            return _matcherName;
        }
    }

    public static Entitas.IMatcher Parent {
        get {
            if (_matcherParent == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Parent);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherParent = matcher;
            }

            return _matcherParent;
        }
    }

    /// <summary>
    /// Selects entities marked isPiece, which CreatePiece sets on every piece it builds.
    /// </summary>
    public static Entitas.IMatcher Piece {
        get {
            if (_matcherPiece == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Piece);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherPiece = matcher;
            }

            return _matcherPiece;
        }
    }

    /// <summary>
    /// Selects entities holding the pieces array that CreatePiece and SetPieceToBoard write into.
    /// </summary>
    public static Entitas.IMatcher PiecesEntities {
        get {
            if (_matcherPiecesEntities == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.PiecesEntities);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherPiecesEntities = matcher;
            }

            return _matcherPiecesEntities;
        }
    }

    public static Entitas.IMatcher Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Position);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    /// <summary>
    /// Selects entities with a PrefabChild, the GameObject that CreatePiece uses as each piece's
    /// prefab.
    /// </summary>
    public static Entitas.IMatcher PrefabChild {
        get {
            if (_matcherPrefabChild == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.PrefabChild);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherPrefabChild = matcher;
            }

            return _matcherPrefabChild;
        }
    }

    /// <summary>
    /// Selects entities with a Prefab; every piece made by CreatePiece has one.
    /// </summary>
    public static Entitas.IMatcher Prefab {
        get {
            if (_matcherPrefab == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Prefab);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherPrefab = matcher;
            }

            return _matcherPrefab;
        }
    }

    public static Entitas.IMatcher Scale {
        get {
            if (_matcherScale == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Scale);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherScale = matcher;
            }

            return _matcherScale;
        }
    }

    /// <summary>
    /// Selects entities with a Sprite; RenewSpritePieces replaces this component on pieces.
    /// </summary>
    public static Entitas.IMatcher Sprite {
        get {
            if (_matcherSprite == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Sprite);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherSprite = matcher;
            }

            return _matcherSprite;
        }
    }

    public static Entitas.IMatcher Tick {
        get {
            if (_matcherTick == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Tick);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherTick = matcher;
            }

            return _matcherTick;
        }
    }

    /// <summary>
    /// Selects entities with an owner and chess type, which every piece from CreatePiece has.
    /// </summary>
    public static Entitas.IMatcher Type {
        get {
            if (_matcherType == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.Type);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherType = matcher;
            }

            return _matcherType;
        }
    }

    public static Entitas.IMatcher View {
        get {
            if (_matcherView == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(CoreComponentIds.View);
                matcher.componentNames = CoreComponentIds.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }
}
