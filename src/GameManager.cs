/*
 * Runs a xiangqi match in Unity: it keeps piece and highlight entities in a 10x9 grid, mirrors
 * each move into a ChessWrapper engine, and passes turns between two linked Player objects that
 * may be local humans, the computer or a remote opponent. Start loads puzzle and opening-book data
 * through a coroutine that hops between threads, and chess stays null until that finishes. A game
 * starts when a StartGame... method resets the board, sets up the players and hands one FEN to
 * both the engine and the board entity. Touch handlers either edit a custom setup (CustomPVP while
 * in the Menu state) or select a piece and show its legal moves. OnPlayerMove records the move,
 * swaps curPlayer, restarts the clock coroutine and starts AI search; Undo walks the recorded
 * ChessAction list backwards.
 */
using UnityEngine;
using System.Collections;
using Entitas;
using XiangQi;
using Factory;
using System.Collections.Generic;
using CielaSpike;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Advertisements;

/// <summary>
/// Reached through Singleton&lt;GameManager&gt;, the same pattern it uses to call the sound, UI,
/// asset and online managers.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Every grid array here is indexed [row, col], with rows 0..ROWS-1 and columns 0..COLS-1.
    /// </summary>
    public const int ROWS = 10;
    public const int COLS = 9;

    /// <summary>
    /// Set by StartGameWithMode and the start methods; PuzzleAuto is turned back into Puzzle by
    /// StartGameWithMode and by IEDelayHandleGameEnd.
    /// </summary>
    public PlayMode playMode = PlayMode.None;
    /// <summary>
    /// Only read in OnlinePVP, for the turn fill bar and the timeout check in IECountTimeThinking.
    /// </summary>
    public int maxThinkSeconds = 10;

    public GameObject boardParent;
    public GameObject gridsRoot;
    public GameObject prefabPiece;
    public GameObject prefabMove;
    public GameObject prefabSelect;
    public GameObject prefabLastMove;

    Pool pool;
    /// <summary>
    /// Created once in Start by CreateBoardEntity and kept across games; it holds the board
    /// geometry, the piece prefab and the ePieces array.
    /// </summary>
    Entity eBoard;
    /// <summary>
    /// selectPiece is the piece the user tapped or is dragging, and selectLight is its highlight
    /// entity; both are cleared together by ClearCurrentSelect.
    /// </summary>
    Entity selectPiece;
    Entity selectLight;
    /// <summary>
    /// Move-marker entities for the legal destinations of selectPiece; OnPieceTouchUp fills the
    /// list and ClearCurrentSelect flags and empties it.
    /// </summary>
    List<Entity> eMoves;
    /// <summary>
    /// Markers for the source and destination cells of the most recent move, replaced on each
    /// RecordMove and removed on undo and reset.
    /// </summary>
    Entity lastMoveSrc;
    Entity lastMoveDst;
    /// <summary>
    /// Exists only while a piece is dragged in custom setup: OnDragPieceStart creates it,
    /// OnDragPieceUpdate snaps it to cells, ClearDragTo destroys it.
    /// </summary>
    Entity eDragTo;

    /// <summary>
    /// Null until IEWaitInitChessData builds it, which is why so many methods check chess != null
    /// &amp;&amp; chess.isReady first.
    /// </summary>
    ChessWrapper chess;
    /// <summary>
    /// Side to move; ResetBoard sets it to null and InitPlayers sets it to the white player.
    /// </summary>
    Player curPlayer;
    public string fen; // for play puzzle

    public PlayState playState { get; set; }
    public bool isPlayPuzzle;

    /// <summary>
    /// Saved by CustomPlayStart so a restart replays the same custom position and the same PvC
    /// choice; Undo also reads lastCustomIsPvc.
    /// </summary>
    private string lastCustomFen = string.Empty;
    private bool lastCustomIsPvc;

    /// <summary>
    /// Chosen with SetAILevel and used for PVC, CVP and custom PvC games.
    /// </summary>
    AILevel curLevelAI; // AI is manage by app.
    public AILevel[] levelsAI;
    public AILevel easyAI;
    /// <summary>
    /// Drives the computer side of puzzles and both sides in PuzzleAuto.
    /// </summary>
    public AILevel hardAI; // hard at level 5

    public Text txtTimeWhite;
    public Text txtTimeBlack;
    /// <summary>
    /// The one running clock coroutine; StartCountTime stops it before starting another.
    /// </summary>
    Coroutine corCountTime;

    public Image iconKingWhite;
    public Image iconKingBlack;

    public Image avatarWhite;
    public Image avatarBlack;

    public Image imageTimeWhite;
    public Image imageTimeBlack;

    int secondStartThink;
    /// <summary>
    /// Moves of the current game in play order; Undo removes entries from the end and StartGame and
    /// CustomPlayStart clear it.
    /// </summary>
    List<ChessAction> listActions;
    /* NEW GAME*/
    public Dictionary<ChessPlayer, Entity> eKings;
    /// <summary>
    /// Per-type piece counts of each side during custom setup, compared with limitPieces before a
    /// new piece is placed; ResetBoard sets them all back to zero.
    /// </summary>
    Dictionary<ChessType, int> countPiecesBlack;
    Dictionary<ChessType, int> countPiecesRed;
    /// <summary>
    /// Most pieces of each type one side may have: one King, five Soldiers and two of every other
    /// type.
    /// </summary>
    Dictionary<ChessType, int> limitPieces;


    /// <summary>
    /// Piece entity on each cell, null when empty; the same array object is handed to the board
    /// entity in CreateBoardEntity, and every move updates it in step with the engine.
    /// </summary>
    public Entity[,] ePieces { get; private set; }


    /// <summary>
    /// Side the local human plays; it decides which avatar SyncAvatar replaces, how an online
    /// result is reported and whose clock can time out.
    /// </summary>
    public bool isControlWhite { get; private set; } // Player white or black

    /// <summary>
    /// Order matters: collections and ePieces must exist before CreateBoardEntity hands ePieces to
    /// the board entity, while engine loading runs asynchronously and ends after Start returns.
    /// </summary>
    void Start()
    {
        unityAdsID = "YOUR_UNITY_ADS_GAME_ID";
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(unityAdsID);
        }

        SystemController sc = gameObject.GetComponent<SystemController>();
        sc.Init();

        pool = Pools.sharedInstance.core;
        // Pools the four prefabs so pieces, move markers and highlights can be reused instead of
        // instantiated every time.
        prefabPiece.CreatePool();
        prefabMove.CreatePool();
        prefabSelect.CreatePool();
        prefabLastMove.CreatePool();

        eMoves = new List<Entity>();
        ePieces = new Entity[ROWS, COLS];

        eKings = new Dictionary<ChessPlayer, Entity>();
        countPiecesBlack = new Dictionary<ChessType, int>();
        countPiecesRed = new Dictionary<ChessType, int>();
        limitPieces = new Dictionary<ChessType, int>();
        listPuzzles = new List<Puzzle>();

        limitPieces[ChessType.Advisor] = 2;
        limitPieces[ChessType.Cannon] = 2;
        limitPieces[ChessType.Chariot] = 2;
        limitPieces[ChessType.Elephant] = 2;
        limitPieces[ChessType.Horse] = 2;
        limitPieces[ChessType.King] = 1;
        limitPieces[ChessType.Soldier] = 5;
        listActions = new List<ChessAction>();
        playState = PlayState.Menu;

        // The preloader stays up until IEWaitInitChessData hides it at its very end.
        Singleton<ServicesManager>.Instance.nativePopup.ShowPreloader("Xin đợi", "Cập nhật dữ liệu");
        // StartCoroutineAsync runs the loader as a coroutine that moves between a background
        // thread and the Unity thread at each Ninja.JumpBack and Ninja.JumpToUnity.
        this.StartCoroutineAsync(IEWaitInitChessData()); // init data
        // The board entity is built at once; pieces are only added later, when a game starts with
        // a FEN.
        CreateBoardEntity();
        Singleton<CustomPvpManager>.Instance.CreateTopBottomGrids(pool);
    }

    bool isLoadDataDone;

    List<Puzzle> listPuzzles;


    void Update()
    {
        // Each frame pushes Unity's real time since startup into xqwlight.Timer.
        xqwlight.Timer.UpdateTimeNow(Time.realtimeSinceStartup);
    }

    /// <summary>
    /// Builds two new human, controllable players linked as each other's opponent with zeroed
    /// clocks; white always moves first because curPlayer starts as white. Callers then turn one or
    /// both into computers.
    /// </summary>
    void InitPlayers()
    {
        Player whitePlayer = new Player(); // control by player
        Player blackPlayer = new Player(); // control by ai
        whitePlayer.isWhite = true;
        blackPlayer.isWhite = false;
        whitePlayer.isComputer = false;
        blackPlayer.isComputer = false;
        whitePlayer.isCanControl = true;
        blackPlayer.isCanControl = true;
        whitePlayer.thinkTime = 0;
        blackPlayer.thinkTime = 0;
        whitePlayer.opponent = blackPlayer;
        blackPlayer.opponent = whitePlayer;

        curPlayer = whitePlayer;

        RandomAvatar();
    }

    /// <summary>
    /// Fills only empty avatar slots; ResetBoard sets both to null, so each game gets fresh random
    /// avatars before SyncAvatar replaces the local player's one.
    /// </summary>
    void RandomAvatar()
    {
        if (avatarBlack.sprite == null)
        {
            avatarBlack.sprite = Singleton<AssetsManager>.Instance.GetRandomAvatar();
        }

        if (avatarWhite.sprite == null)
        {
            avatarWhite.sprite = Singleton<AssetsManager>.Instance.GetRandomAvatar();
        }
    }

    /// <summary>
    /// In modes with exactly one local human, replaces that side's avatar with the one chosen in
    /// the settings; PVP and puzzle modes keep the random avatars.
    /// </summary>
    public void SyncAvatar()
    {
        if (playMode == PlayMode.OnlinePVP || playMode == PlayMode.PVC || playMode == PlayMode.CVP)
        {
            if (isControlWhite)
            {
                avatarWhite.sprite = Singleton<AssetsManager>.Instance.GetAvatar(Singleton<ServicesManager>.Instance.GetSetting().avatarId);
            }
            else
            {
                avatarBlack.sprite = Singleton<AssetsManager>.Instance.GetAvatar(Singleton<ServicesManager>.Instance.GetSetting().avatarId);
            }
        }
    }

    #region Unity ads

    string unityAdsID;

    #endregion
    #region Choose play mode

    /// <summary>
    /// Out-of-range ids are ignored. During a PVC or CVP game the level goes to both players; the
    /// human side's aiLevel has no effect because only players with isComputer start a search.
    /// </summary>
    public void SetAILevel(int id)
    {

        if (id < 0 || id >= levelsAI.Length)
        {
            return;
        }

        curLevelAI = levelsAI[id];

        if (playMode == PlayMode.PVC || playMode == PlayMode.CVP)
        {
            if (curPlayer != null)
            {
                curPlayer.aiLevel = curLevelAI;
                curPlayer.opponent.aiLevel = curLevelAI;
            }
        }
    }

    public void NewGameSameMode()
    {
        StartGameWithMode(playMode);
    }

    /// <summary>
    /// ResetBoard runs first so old coroutines, entities and clocks are gone before the chosen mode
    /// sets up its players.
    /// </summary>
    public void StartGameWithMode(PlayMode mode)
    {
        ResetBoard();
        playMode = mode;
        switch (mode)
        {
            case PlayMode.PVP:
                StartGamePvP();
                break;
            case PlayMode.PVC:
                StartGamePvC(curLevelAI);
                break;
            case PlayMode.CVP:
                StartGameCvP(curLevelAI);
                break;
            case PlayMode.Puzzle:
                StartGamePuzzle();
                break;
            case PlayMode.PuzzleAuto:
                playMode = PlayMode.Puzzle;
                StartGamePuzzle();
                break;
            case PlayMode.CustomPVP:
                StartSetupCustomPVP();
                break;
            // Nothing starts here for online play; StartGameOnlinePvP does that on its own.
            case PlayMode.OnlinePVP:

                break;
        }
    }

    /// <summary>
    /// Does not call ResetBoard. The remote side is made uncontrollable so local taps only move the
    /// local color, and a black player gets the grid rotated before StartGame creates the pieces.
    /// </summary>
    public void StartGameOnlinePvP(bool isWhite)
    {
        InitPlayers();
        if (isWhite)
        {
            curPlayer.opponent.isCanControl = false;
        }
        else
        {
            FlipChessWhenPlayBlack(); // black must flip board

            curPlayer.isCanControl = false;
        }
        isControlWhite = isWhite;

        SyncAvatar();
        StartGame();
    }

    /// <summary>
    /// Works out the world-space size of the grid's collider and its lower-left corner. Example: a
    /// 9 x 10 collider at scale 0.5 centred on (0, 0) gives width 4.5, height 5 and offset (-2.25,
    /// -2.5).
    /// </summary>
    void CreateBoardEntity()
    {
        BoxCollider2D box2DCollider = gridsRoot.GetComponent<BoxCollider2D>();

        Vector3 scale = gridsRoot.transform.localScale;
        float width = box2DCollider.size.x * scale.x;
        float height = box2DCollider.size.y * scale.y;
        float offsetX = gridsRoot.transform.position.x - width / 2;
        float offsetY = gridsRoot.transform.position.y - height / 2;

        eBoard = pool.CreateEntity();
        eBoard.AddBoard(ROWS, COLS, offsetX, offsetY, width, height, gridsRoot.transform);
        eBoard.AddPrefabChild(prefabPiece);
        eBoard.AddPiecesEntities(ePieces);
    }

    public void StartGamePvP()
    {
        InitPlayers();
        StartGame();
    }

    /// <summary>
    /// Does nothing until the engine is loaded. The board is scaled to 80% and the state stays
    /// Menu, so touches go to the drag-editing handlers until CustomPlayStart begins play.
    /// </summary>
    public void StartSetupCustomPVP()
    {
        if (chess != null && chess.isReady)
        {
            InitPlayers();
            boardParent.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            Singleton<CustomPvpManager>.Instance.CreatePiecesEntity();
            playState = PlayState.Menu;
        }
    }

    public bool IsReady()
    {
        return chess != null && chess.isReady && isLoadDataDone;
    }

    /// <summary>
    /// Human plays white and moves first; the computer plays black at the given level.
    /// </summary>
    public void StartGamePvC(AILevel aiLevel)
    {
        InitPlayers();
        curPlayer.isComputer = false;
        curPlayer.opponent.isComputer = true;
        curPlayer.opponent.isCanControl = false;
        curPlayer.opponent.aiLevel = aiLevel;
        isControlWhite = true;
        SyncAvatar();
        StartGame();
    }

    /// <summary>
    /// The computer plays white, so StartGame starts its search at once; the grid is rotated first
    /// so the human's black side is at the bottom.
    /// </summary>
    public void StartGameCvP(AILevel aiLevel)
    {
        FlipChessWhenPlayBlack(); // black must flip board
        InitPlayers();
        curPlayer.isComputer = true;
        curPlayer.isCanControl = false;
        curPlayer.aiLevel = aiLevel;
        curPlayer.opponent.isComputer = false;
        isControlWhite = false;
        SyncAvatar();
        StartGame();
    }

    /// <summary>
    /// Human white against hardAI from the stored fen; an empty fen makes StartGame fall back to
    /// the start position.
    /// </summary>
    public void StartGamePuzzle()
    {
        playMode = PlayMode.Puzzle;

        InitPlayers();
        curPlayer.isComputer = false;
        curPlayer.opponent.isComputer = true;
        curPlayer.opponent.isCanControl = false;
        curPlayer.opponent.aiLevel = hardAI;
        StartGame(fen);
    }

    /// <summary>
    /// Both sides are hardAI computers, so the puzzle plays itself from fen; this method resets the
    /// board itself because StartGameWithMode does not route here.
    /// </summary>
    public void StartGamePuzzleAuto()
    {
        ResetBoard();

        playMode = PlayMode.PuzzleAuto;
        InitPlayers();
        curPlayer.isComputer = true;
        curPlayer.isCanControl = false;
        curPlayer.aiLevel = hardAI;
        curPlayer.opponent.isComputer = true;
        curPlayer.opponent.isCanControl = false;
        curPlayer.opponent.aiLevel = hardAI;
        StartGame(fen);
    }

    /// <summary>
    /// Rotation adds up, so two calls without a ResetBoard in between bring the grid back;
    /// ResetBoard sets the angles to zero. Pieces already on the board are flagged isFlip.
    /// </summary>
    void FlipChessWhenPlayBlack()
    {
        gridsRoot.transform.Rotate(new Vector3(0, 0, 180));
        if (ePieces != null)
        {
            for (int i = 0; i < ROWS; i++)
            {
                for (int j = 0; j < COLS; j++)
                {
                    Entity ePiece = ePieces[i, j];
                    if (ePiece != null)
                    {
                        ePiece.isFlip = true;
                    }
                }
            }
        }
    }

    public void RenewSpriteAllPieces()
    {
        PieceFactory.RenewSpritePieces(ePieces);
    }

    /// <summary>
    /// Stores the FEN that both puzzle modes replay and enables the puzzle-only buttons before
    /// starting.
    /// </summary>
    public void StartPlayPuzzle(string fen)
    {
        ResetBoard();
        this.fen = fen;
        Singleton<UIManager>.Instance.inGameButtons.PuzzleAuto.interactable = true;
        Singleton<UIManager>.Instance.inGameButtons.PuzzleUndo.interactable = true;
        Singleton<UIManager>.Instance.inGameButtons.PuzzleShare.interactable = true;
        StartGamePuzzle();
    }

    /// <summary>
    /// Does nothing while the engine is not ready. The engine and the board entity get the same FEN
    /// so their positions agree, and the clock and any AI search start for curPlayer, which is
    /// white after InitPlayers.
    /// </summary>
    void StartGame(string fen = "")
    {
        if (chess != null && chess.isReady)
        {
            if (string.IsNullOrEmpty(fen))
            {
                fen = ChessWrapper.GetStartFEN();
            }

            listActions.Clear();
            chess.NewGame(fen);
            eBoard.ReplaceFen(fen);

            StartCountTime(curPlayer);
            if (curPlayer.isComputer)
            {
                // The search runs as an async coroutine; its result comes back through
                // chess.OnAIMove, set in IEWaitInitChessData.
                this.StartCoroutineAsync(chess.IEComputerMove(curPlayer.aiLevel.limitDepth, curPlayer.aiLevel.baseTime, playMode));
            }

            playState = PlayState.Playing;

            if (playMode != PlayMode.Puzzle && playMode != PlayMode.PuzzleAuto)
            {
                Singleton<SoundManager>.Instance.PlayMusic(Singleton<SoundManager>.Instance.sounds.gameBegin, false);
            }
            else
            {
                Singleton<SoundManager>.Instance.StopMusic();
            }
        }
    }

    /// <summary>
    /// Resources.Load must run on the Unity thread, so both assets are loaded after JumpToUnity;
    /// parsing, engine setup and scroller filling run after JumpBack. Puzzles are only parsed if
    /// isPlayPuzzle is already set when this code is reached.
    /// </summary>
    IEnumerator IEWaitInitChessData()
    {
        isLoadDataDone = false;

        yield return Ninja.JumpToUnity;

        string puzzleFile = "puzzle.dat";
        TextAsset puzzleData = Resources.Load(puzzleFile) as TextAsset;
        Stream puzzleStream = new MemoryStream(puzzleData.bytes);

        string fileName = "BOOK.DAT";
        TextAsset data = Resources.Load(fileName) as TextAsset;
        Stream fs = new MemoryStream(data.bytes);

        yield return Ninja.JumpBack;

        if (isPlayPuzzle && puzzleStream != null)
        {
            puzzleStream.Seek(0, SeekOrigin.Begin);
            BinaryReader br = new BinaryReader(puzzleStream);
            // Each record is an Int32 id, an Int32 weight, a length-prefixed string FEN and an
            // Int32 level; only id and FEN are kept, and reading stops at the end of the stream.
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                int id = br.ReadInt32();
                br.ReadInt32(); // weight
                string fen = br.ReadString();
                br.ReadInt32(); // red level
                Puzzle p = new Puzzle();
                p.id = id;
                p.fen = fen;
                listPuzzles.Add(p);
            }
            br.Close();
            puzzleStream.Close();
        }

        // The static engine data is set up from the book stream before the ChessWrapper instance
        // is created.
        ChessWrapper.Init(fs);
        fs.Close();
        chess = new ChessWrapper();
        Debug.Log("Init chess data done.");
        // AI moves take the same path as taps; because curPlayer is a computer then, OnPlayerMove
        // does not pass the move to chess.OnPlayerMove.
        chess.OnAIMove = (Move move) =>
        {
            OnPlayerMove(move.src.row, move.src.col, move.dst.row, move.dst.col);
        };

        // Singletons and UI objects are read on the Unity thread.
        yield return Ninja.JumpToUnity;

        Singleton<PuzzleManager>.Instance.listPuzzles = listPuzzles;
        Singleton<PhotonGameManager>.Instance.onOnlineOpponentMove = OnOnlineOpponentMove;
        PuzzleScrollController puzzleScroller = Singleton<UIManager>.Instance.puzzleScroller;

        yield return Ninja.JumpBack;

        puzzleScroller.SetFullData(listPuzzles);

        yield return Ninja.JumpToUnity;

        // Set only after every step, so IsReady stays false until puzzles, engine and scroller are
        // all in place.
        isLoadDataDone = true;

        Singleton<ServicesManager>.Instance.nativePopup.HidePreloader();
    }

    #endregion


    #region Reset

    /// <summary>
    /// Stops every coroutine started on this component, including the clock and a pending game-end
    /// handler, and undoes the scale and rotation set by custom setup and black-side play. Entities
    /// and clocks are only cleared once the engine exists; counters, icons, avatars and fill bars
    /// are reset always.
    /// </summary>
    public void ResetBoard()
    {
        StopAllCoroutines();

        boardParent.transform.localScale = new Vector3(1, 1, 1);
        gridsRoot.transform.eulerAngles = new Vector3(0, 0, 0);

        if (chess != null && chess.isReady)
        {
            curPlayer = null;
            ClearCurrentSelect();
            ClearLastMove();
            ClearAllPieces();

            StopCountTime();

            // Both clock labels show zero seconds.
            TimeString timeString = new TimeString(0);
            txtTimeBlack.text = timeString.GetString();
            txtTimeWhite.text = timeString.GetString();
        }

        iconKingWhite.sprite = Singleton<AssetsManager>.Instance.red.King;
        iconKingBlack.sprite = Singleton<AssetsManager>.Instance.black.King;

        avatarBlack.sprite = null;
        avatarWhite.sprite = null;

        imageTimeWhite.fillAmount = 0;
        imageTimeBlack.fillAmount = 0;

        /////// NEW GAME
        countPiecesRed[ChessType.Advisor] = 0;
        countPiecesRed[ChessType.Cannon] = 0;
        countPiecesRed[ChessType.Chariot] = 0;
        countPiecesRed[ChessType.Elephant] = 0;
        countPiecesRed[ChessType.Horse] = 0;
        countPiecesRed[ChessType.King] = 0;
        countPiecesRed[ChessType.Soldier] = 0;
        countPiecesBlack[ChessType.Advisor] = 0;
        countPiecesBlack[ChessType.Cannon] = 0;
        countPiecesBlack[ChessType.Chariot] = 0;
        countPiecesBlack[ChessType.Elephant] = 0;
        countPiecesBlack[ChessType.Horse] = 0;
        countPiecesBlack[ChessType.King] = 0;
        countPiecesBlack[ChessType.Soldier] = 0;
    }

    IEnumerator IEResetBoard()
    {
        if (chess != null && chess.isReady)
        {
            curPlayer = null;
            ClearCurrentSelect();
            ClearLastMove();
            ClearAllPieces();
        }

        yield return 0;
    }

    #endregion

    #region Custom PvP

    public bool IsEditCustomPVP()
    {
        return playMode == PlayMode.CustomPVP && playState == PlayState.Menu;
    }

    /// <summary>
    /// Selects the piece without the tap-to-deselect toggle and creates eDragTo with the piece's
    /// box size. A tray piece is taken out of its tray, and the sorting order goes up by one; every
    /// path of OnDragPieceEnd lowers it again.
    /// </summary>
    void OnDragPieceStart(Entity ePiece)
    {
        UpdateSelectPiece(ePiece, false);

        eDragTo = pool.CreateEntity();
        eDragTo.AddBox(ePiece.box.width, ePiece.box.height);

        if (!ePiece.isInBoard)
        {
            Singleton<CustomPvpManager>.Instance.TakeOutPiece(ePiece);
        }

        SpriteRenderer renderer = ePiece.view.controller.GetSpriteRenderer();
        renderer.sortingOrder += 1;
        ePiece.view.controller.GetTransform().SetParent(eBoard.board.tranform);

    }

    /// <summary>
    /// Finds the cell whose rectangle, the piece's size centred on the cell, holds the piece's
    /// local position, and snaps eDragTo there. Example: a cell at x = 1.0 with box width 0.5
    /// matches 0.75 &lt; x &lt; 1.25. An unchanged cell returns early.
    /// </summary>
    void OnDragPieceUpdate(Entity ePiece)
    {
        Vector3 localPos = ePiece.view.controller.localPosition;

        if (ePieces != null)
        {
            float halfWidth = ePiece.box.width / 2;
            float halfHeight = ePiece.box.height / 2;
            for (int i = 0; i < ROWS; i++)
            {
                for (int j = 0; j < COLS; j++)
                {
                    Entity eGrid = eBoard.boardEntities.board[i, j];
                    if (eGrid.localPosition.x - halfWidth < localPos.x
                        && localPos.x < eGrid.localPosition.x + halfWidth
                        && eGrid.localPosition.y - halfHeight < localPos.y
                        && localPos.y < eGrid.localPosition.y + halfHeight)
                    {
                        if (eDragTo.hasGrid && eDragTo.grid.row == i && eDragTo.grid.col == j)
                        {
                            return;
                        }

                        eDragTo.ReplaceGrid(i, j);
                        eDragTo.ReplaceLocalPosition(eGrid.localPosition.x, eGrid.localPosition.y);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Red counts as across the river on rows 0-4 and Black on rows 5-9; example: a red soldier on
    /// row 4 has crossed, one on row 5 has not.
    /// </summary>
    bool IsPassRiver(ChessPlayer owner, int row)
    {
        if (owner == ChessPlayer.Red)
        {
            return row < 5;
        }
        else
        {
            return row >= 5;
        }
    }

    /// <summary>
    /// True once a side has reached its limit for that type; example: with two red horses placed, a
    /// third red horse is refused.
    /// </summary>
    bool IsLimitPiece(ChessType type, ChessPlayer owner)
    {
        Dictionary<ChessType, int> dictPieceCounts = owner == ChessPlayer.Red ? countPiecesRed : countPiecesBlack;
        if (dictPieceCounts[type] == limitPieces[type])
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// row0/col0 is the source cell of a board piece and matters only when isAddNew is false.
    /// Checks run in order: type limit for new pieces, the engine's per-cell rule, the type rules
    /// below, then, for moves only, the facing-kings rule.
    /// </summary>
    bool IsCanCustomSet(ChessType type, ChessPlayer owner, int row0, int col0, int row, int col, bool isAddNew)
    {
        if (isAddNew && IsLimitPiece(type, owner))
        {
            return false;
        }

        if (!chess.IsCanCustomSet(type, owner, row, col))
        {
            return false;
        }

        // Red looks toward smaller rows and Black toward larger ones.
        int direction = owner == ChessPlayer.Red ? -1 : 1;
        int i;
        switch (type)
        {
            // Scans the king's column toward the other side, and the first piece met decides: the
            // enemy king means the kings would face each other and the drop is refused, any other
            // piece accepts at once and skips the later checks. Example: red king dropped on (9,4)
            // with the black king on (0,4) and nothing between is refused.
            case ChessType.King:
                i = row + direction;
                while (i >= 0 && i < ROWS)
                {
                    Entity ePiece = ePieces[i, col];
                    if (ePiece != null)
                    {
                        if (ePiece.type.type == ChessType.King && ePiece.type.player != owner)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    i += direction;
                }
                break;
            // Before the river no two soldiers of one side may share a column. The source square
            // of a soldier already on the board is skipped so a soldier moved within its own
            // column does not clash with itself.
            case ChessType.Soldier:
                if (!IsPassRiver(owner, row))
                {
                    for (i = 0; i < ROWS; i++)
                    {
                        if (!isAddNew && i == row0 && col == col0)
                        {
                            continue;
                        }
                        Entity ePiece = ePieces[i, col];
                        if (ePiece != null && ePiece.type.player == owner && ePiece.type.type == ChessType.Soldier && !IsPassRiver(owner, i))
                        {
                            return false;
                        }
                    }
                }
                break;

        }

        // New pieces need no facing-kings check beyond the King case above.
        if (isAddNew)
        {
            return true;
        }

        // With both kings in one column, a move is accepted only if something still stands between
        // them afterwards: the target cell counts as a blocker, while the piece's own source cell
        // does not. Example: kings on (0,4) and (9,4) with one blocker at (5,4) moved to (5,3)
        // leaves nothing between, so it is refused.
        if (eKings.ContainsKey(ChessPlayer.Black) && eKings.ContainsKey(ChessPlayer.Red)
            && eKings[ChessPlayer.Black].grid.col == eKings[ChessPlayer.Red].grid.col)
        {
            for (i = eKings[ChessPlayer.Black].grid.row + 1; i < eKings[ChessPlayer.Red].grid.row; i++)
            {
                if (i == row && eKings[ChessPlayer.Black].grid.col == col)
                {
                    return true;
                }
                Entity ePiece = ePieces[i, eKings[ChessPlayer.Black].grid.col];
                if (ePiece != null)
                {
                    if (ePiece.grid.row != row0 || ePiece.grid.col != col0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Records a king in eKings and counts the new piece for its side; only pieces brought in from
    /// the tray pass through here.
    /// </summary>
    void CheckAddPieceToBoard(Entity e)
    {
        if (e.type.type == ChessType.King)
        {
            eKings[e.type.player] = e;
        }
        Dictionary<ChessType, int> dictPieceCounts = e.type.player == ChessPlayer.Red ? countPiecesRed : countPiecesBlack;
        dictPieceCounts[e.type.type]++;
    }

    /// <summary>
    /// Three outcomes: dropped off the grid goes back to the tray; same cell or a rule violation
    /// puts the piece back with the illegal sound; otherwise it is placed, replacing any occupant.
    /// </summary>
    void OnDragPieceEnd(Entity ePiece)
    {
        // eDragTo only gets a grid once the drag has passed over a cell.
        if (!eDragTo.hasGrid && !eDragTo.isInBoard)
        {
            ClearDragTo();
            Singleton<CustomPvpManager>.Instance.SetBackPiece(ePiece);
            SpriteRenderer renderer = ePiece.view.controller.GetSpriteRenderer();
            renderer.sortingOrder -= 1;
            return;
        }

        int row = eDragTo.grid.row;
        int col = eDragTo.grid.col;
        // For a tray piece the grid values passed as row0/col0 are only read when isAddNew is
        // false, so they do not affect the checks.
        if ((ePiece.isInBoard && ePiece.grid.row == row && ePiece.grid.col == col)
            || !IsCanCustomSet(ePiece.type.type, ePiece.type.player, ePiece.grid.row, ePiece.grid.col, row, col, !ePiece.isInBoard))
        {
            ClearDragTo();
            if (ePiece.isInBoard)
            {
                Entity eGrid = eBoard.boardEntities.board[ePiece.grid.row, ePiece.grid.col];
                ePiece.ReplaceLocalPosition(eGrid.localPosition.x, eGrid.localPosition.y);
                UpdateSelectPiece(ePiece, false);
            }
            else
            {
                Singleton<CustomPvpManager>.Instance.SetBackPiece(ePiece);
            }

            SpriteRenderer renderer = ePiece.view.controller.GetSpriteRenderer();
            renderer.sortingOrder -= 1;

            Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.illegal);
            return;
        }
        Entity eGridTo = eBoard.boardEntities.board[row, col];
        Entity eOther = ePieces[row, col];
        // Whatever already stands on the target cell is replaced, and is no longer counted.
        if (eOther != null)
        {
            Dictionary<ChessType, int> dictOtherCounts = eOther.type.player == ChessPlayer.Red ? countPiecesRed : countPiecesBlack;
            dictOtherCounts[eOther.type.type]--;
            if (eOther.type.type == ChessType.King)
            {
                eKings.Remove(eOther.type.player);
            }
            eOther.isDestroy = true;
            ePieces[row, col] = null;
        }
        if (ePiece.isInBoard) // move from other position in board
        {
            ePieces[ePiece.grid.row, ePiece.grid.col] = null;
            ePieces[row, col] = ePiece;
            ePiece.ReplaceGrid(row, col);
            ePiece.ReplaceLocalPosition(eGridTo.localPosition.x, eGridTo.localPosition.y);
        }
        else
        {
            // A tray piece is recreated, put on the board and counted; a piece moved within the
            // board keeps its count and only changes cells in ePieces.
            Singleton<CustomPvpManager>.Instance.RecreatePiece(ePiece); // create again
            ePiece.isInBoard = true;
            ePiece.ReplaceGrid(row, col);
            PieceFactory.SetPieceToBoard(ePiece, eBoard);
            CheckAddPieceToBoard(ePiece);
        }
        UpdateSelectPiece(ePiece, false);
        SpriteRenderer r = ePiece.view.controller.GetSpriteRenderer();
        r.sortingOrder -= 1;
        ClearDragTo(); // must clear after UpdateSelectPiece,.. else null reference

    }

    /// <summary>
    /// Only board pieces that are not kings can be deleted, so once placed both kings stay; the
    /// piece's count drops so another of its type may be added.
    /// </summary>
    public void CustomDeletePiece()
    {
        if (selectPiece != null)
        {
            if (!selectPiece.isInBoard)
            {
                return;
            }

            if (selectPiece.type.type == ChessType.King)
            {
                return;
            }

            int row = selectPiece.grid.row;
            int col = selectPiece.grid.col;
            Dictionary<ChessType, int> dictPieceCounts = selectPiece.type.player == ChessPlayer.Red ? countPiecesRed : countPiecesBlack;
            dictPieceCounts[selectPiece.type.type]--;

            ePieces[row, col] = null;
            selectPiece.isDestroy = true;
            // selectPiece is nulled before ClearCurrentSelect, which also removes the highlight
            // and move markers.
            selectPiece = null;

            ClearCurrentSelect();

        }
    }

    #endregion

    #region Game play

    /// <summary>
    /// The FEN is built from the edited grid before ResetBoard empties it; a restart reuses the
    /// saved FEN and PvC flag and ignores the isPvC argument. In PvC the human plays white against
    /// curLevelAI, and an empty FEN falls back to the start position.
    /// </summary>
    public void CustomPlayStart(bool isPvC, bool isRestart = false)
    {
        // Removes the tray pieces of the setup screen.
        Singleton<CustomPvpManager>.Instance.ClearPieces();

        string fen;
        if (isRestart)
        {
            fen = lastCustomFen;
            isPvC = lastCustomIsPvc;
        }
        else
        {
            fen = PieceFactory.CreateFen(ePieces);
            lastCustomFen = fen;
            lastCustomIsPvc = isPvC;
        }
        Debug.Log("CustomPlayStart: " + fen);
        if (string.IsNullOrEmpty(fen))
        {
            fen = ChessWrapper.GetStartFEN();
        }

        ResetBoard();

        InitPlayers();

        if (isPvC)
        {
            curPlayer.isComputer = false;
            curPlayer.opponent.isComputer = true;
            curPlayer.opponent.isCanControl = false;
            curPlayer.opponent.aiLevel = curLevelAI;
        }

        ClearCurrentSelect();
        ClearDragTo();

        // From here on it matches StartGame: clear history, load the same FEN into board and
        // engine, start the clock and any AI search, then enter Playing.
        listActions.Clear();
        eBoard.ReplaceFen(fen);
        chess.NewGame(fen);
        StartCountTime(curPlayer);
        if (curPlayer.isComputer)
        {
            this.StartCoroutineAsync(chess.IEComputerMove(curPlayer.aiLevel.limitDepth, curPlayer.aiLevel.baseTime, playMode));
        }

        playState = PlayState.Playing;

        Singleton<SoundManager>.Instance.PlayMusic(Singleton<SoundManager>.Instance.sounds.gameBegin, false);
    }

    /// <summary>
    /// Each side can hold at most one king, as adding one is refused at the limit, so a total of 2
    /// means both kings are on the board.
    /// </summary>
    public bool IsHaveBothKing()
    {
        return countPiecesBlack[ChessType.King] + countPiecesRed[ChessType.King] == 2;
    }

    /// <summary>
    /// Clears any earlier selection and its markers first. Returns false when the same cell is
    /// tapped again with isHideIfSame, leaving nothing selected; otherwise it highlights ePiece
    /// under the same parent and returns true.
    /// </summary>
    bool UpdateSelectPiece(Entity ePiece, bool isHideIfSame = true)
    {
        if (selectPiece != null)
        {
            // Tapping the piece that is already selected only clears the selection when
            // isHideIfSame is true.
            bool isSameGrid = (selectPiece.grid.row == ePiece.grid.row) && (selectPiece.grid.col == ePiece.grid.col);
            ClearCurrentSelect();
            if (isSameGrid && isHideIfSame)
            {
                return false; //hide selectPiece
            }
        }
        int row = ePiece.grid.row;
        int col = ePiece.grid.col;

        selectPiece = ePiece;
        selectLight = pool.CreateEntity();
        selectLight.AddPrefab(prefabSelect);
        selectLight.AddParent(ePiece.parent.data);
        selectLight.AddGrid(row, col);
        selectLight.AddLocalPosition(ePiece.localPosition.x, ePiece.localPosition.y);
        selectLight.AddBox(ePiece.box.width, ePiece.box.height);
        Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.select);
        return true;
    }
    #endregion

    #region Handle event

    /// <summary>
    /// Touch-down and drag only do something while a custom setup is being edited; in play a
    /// selection happens on touch-up.
    /// </summary>
    public void OnPieceTouchDown(Entity ePiece)
    {
        if (playMode == PlayMode.CustomPVP && playState == PlayState.Menu)
        {
            Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.select);
            OnDragPieceStart(ePiece);
            return;
        }
    }

    public void OnPieceTouchDrag(Entity ePiece)
    {
        if (playMode == PlayMode.CustomPVP && playState == PlayState.Menu)
        {
            OnDragPieceUpdate(ePiece);
            return;
        }
    }

    /// <summary>
    /// In play, after the guards, the piece is selected and a move marker is made for every one of
    /// the 90 cells the engine accepts as a destination from the piece's cell.
    /// </summary>
    public void OnPieceTouchUp(Entity ePiece)
    {
        if (IsEditCustomPVP())
        {
            OnDragPieceEnd(ePiece);
            return;
        }

        if (playState != PlayState.Playing)
        {
            Debug.Log("not state playing");
            return;
        }

        if (curPlayer == null)
        {
            Debug.Log("game is not start");
            return;
        }

        if (!curPlayer.isCanControl)
        {
            Debug.Log("not your turn");
            return;
        }

        if (chess == null || !chess.isReady)
        {
            Debug.Log("chess not ready");
            return; // chess wrapper is not ready
        }
        if (UpdateSelectPiece(ePiece) == false)
        {
            return;
        }

        int row = ePiece.grid.row;
        int col = ePiece.grid.col;
        for (int i = 0; i < ROWS; i++)
        {
            for (int j = 0; j < COLS; j++)
            {
                if (chess.IsCanMove(row, col, i, j))
                {
                    Entity eGrid = eBoard.boardEntities.board[i, j];
                    Entity eMove = pool.CreateEntity();
                    eMove.AddPrefab(prefabMove);
                    eMove.AddParent(eGrid.parent.data);
                    eMove.AddGrid(i, j);
                    eMove.AddLocalPosition(eGrid.localPosition.x, eGrid.localPosition.y);
                    eMove.AddBox(eGrid.box.width, eGrid.box.height);
                    eMove.isMoveable = true;
                    eMoves.Add(eMove);
                }
            }
        }
    }

    /// <summary>
    /// The source cell is read from selectPiece before ClearCurrentSelect sets it to null.
    /// </summary>
    public void OnMoveTouch(Entity eMove)
    {

        if (playState != PlayState.Playing)
        {
            Debug.Log("not state playing");
            return;
        }
        int row1 = selectPiece.grid.row;
        int col1 = selectPiece.grid.col;
        int row2 = eMove.grid.row;
        int col2 = eMove.grid.col;
        ClearCurrentSelect();
        OnPlayerMove(row1, col1, row2, col2);
    }

    /// <summary>
    /// Every move passes here: taps, AI results and online moves. RecordMove runs first while
    /// curPlayer is still the mover; the engine is told only for human players, and only a local
    /// human's move is sent online. A finished game returns before the turn changes, so curPlayer
    /// stays the last mover.
    /// </summary>
    void OnPlayerMove(int row1, int col1, int row2, int col2)
    {
        RecordMove(row1, col1, row2, col2);

        if (!curPlayer.isComputer) // is human like player move
        {
            chess.OnPlayerMove(row1, col1, row2, col2);
            if (playMode == PlayMode.OnlinePVP && curPlayer.isCanControl)
            {
                Singleton<PhotonGameManager>.Instance.SyncPlayerMove(row1, col1, row2, col2);
            }
        }

        if (chess.isGameEnd) // End game
        {
            StartCoroutine(IEDelayHandleGameEnd());
            return;
        }
        // A check sound wins over a capture sound, which wins over a plain move sound.
        if (chess.pos.isChecked())
        {
            Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.check);
        }
        else if (chess.pos.captured())
        {
            Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.capture);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.move);
        }

        curPlayer = curPlayer.opponent;
        StartCountTime(curPlayer);
        if (curPlayer.isComputer) // ai auto move
        {
            this.StartCoroutineAsync(chess.IEComputerMove(curPlayer.aiLevel.limitDepth, curPlayer.aiLevel.baseTime, playMode));
        }
    }

    /// <summary>
    /// Coordinates are range-checked before any array access, then the move must be legal for the
    /// engine. The remote player cannot be controlled, so OnPlayerMove tells the engine but does
    /// not send the move back.
    /// </summary>
    private void OnOnlineOpponentMove(int row1, int col1, int row2, int col2)
    {
        if (row1 < 0 || row1 >= ROWS || col1 < 0 || col1 >= COLS
            || row2 < 0 || row2 >= ROWS || col2 < 0 || col2 >= COLS)
        {
            Debug.Log("online move out of board");
            return;
        }

        if (curPlayer == null || chess == null || !chess.isReady
            || ePieces[row1, col1] == null || !chess.IsCanMove(row1, col1, row2, col2))
        {
            Debug.Log("online move not legal");
            return;
        }

        OnPlayerMove(row1, col1, row2, col2);
    }

    /// <summary>
    /// Waits one second of scaled time before showing results. In puzzles the human plays white, so
    /// WhiteWin means solved and BlackWin means failed; the game is paused afterwards. Other modes
    /// show a popup, and online games first report the result relative to isControlWhite.
    /// </summary>
    IEnumerator IEDelayHandleGameEnd()
    {
        yield return new WaitForSeconds(1);

        if (playMode == PlayMode.Puzzle || playMode == PlayMode.PuzzleAuto)
        {
            playMode = PlayMode.Puzzle;
            Singleton<UIManager>.Instance.inGameButtons.PuzzleAuto.interactable = true;
            Singleton<UIManager>.Instance.inGameButtons.PuzzleUndo.interactable = true;
            Singleton<UIManager>.Instance.inGameButtons.PuzzleShare.interactable = true;

            if (chess.state == ChessWrapper.State.WhiteWin)
            {
                Singleton<UIManager>.Instance.puzzleScroller.SetCurrentPuzzleDone();
                Singleton<UIManager>.Instance.ShowPopupConfirmPuzzleWin();
            }
            else if (chess.state == ChessWrapper.State.BlackWin)
            {
                Singleton<UIManager>.Instance.ShowPopupConfirmPuzzleLose();
            }

            PauseIfCould();
        }
        else
        {
            if (playMode == PlayMode.OnlinePVP)
            {
                Singleton<OnlineGameManager>.Instance.End();

                if (chess.state == ChessWrapper.State.WhiteWin)
                {
                    if (isControlWhite)
                    {
                        Singleton<OnlineGameManager>.Instance.Win();
                    }
                    else
                    {
                        Singleton<OnlineGameManager>.Instance.Lose();
                    }
                }
                else if (chess.state == ChessWrapper.State.BlackWin)
                {
                    if (isControlWhite)
                    {
                        Singleton<OnlineGameManager>.Instance.Lose();
                    }
                    else
                    {
                        Singleton<OnlineGameManager>.Instance.Win();
                    }
                }

                Singleton<PhotonGameManager>.Instance.StopOnlineGame(OnlineEndReason.GameEnd);
            }

            if (chess.state == ChessWrapper.State.WhiteWin)
            {
                Singleton<SoundManager>.Instance.PlayWinOrLoseGame(isControlWhite, true);
                Singleton<UIManager>.Instance.ShowPopupNewGame("Trắng thắng");
            }
            else if (chess.state == ChessWrapper.State.BlackWin)
            {
                Singleton<SoundManager>.Instance.PlayWinOrLoseGame(isControlWhite, false);
                Singleton<UIManager>.Instance.ShowPopupNewGame("Đen thắng");
            }
            else
            {
                Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.draw);
                Singleton<UIManager>.Instance.ShowPopupNewGame("Hòa cờ");
            }
        }
    }

    /// <summary>
    /// Must run before the turn changes because it uses curPlayer for the mover's color and reads
    /// ePieces before moving. A captured piece is flagged for destruction and its type and owner
    /// saved so UndoMove can recreate it.
    /// </summary>
    void RecordMove(int row1, int col1, int row2, int col2)
    {
        Entity eGridBegin = eBoard.boardEntities.board[row1, col1];
        Entity eGridNext = eBoard.boardEntities.board[row2, col2];

        Entity eOther = ePieces[row2, col2];
        ChessAction action = new ChessAction(curPlayer.isWhite, row1, col1, row2, col2);
        if (eOther != null) // het
        {
            action.isPieceDie = true;
            action.pieceDie = eOther.type.type;
            action.pieceDieOwner = eOther.type.player;
            eOther.isDestroy = true;
            ePieces[row2, col2] = null;
        }
        listActions.Add(action);

        ClearLastMove();
        lastMoveSrc = pool.CreateEntity();
        lastMoveSrc.AddPrefab(prefabLastMove);
        lastMoveSrc.AddParent(gridsRoot.transform);
        lastMoveSrc.AddGrid(row1, col1);
        lastMoveSrc.AddName("LastMoveSrc: " + row1 + " - " + col1);
        lastMoveSrc.AddLocalPosition(eGridBegin.localPosition.x, eGridBegin.localPosition.y);
        lastMoveSrc.AddBox(eGridBegin.box.width, eGridBegin.box.height);

        lastMoveDst = pool.CreateEntity();
        lastMoveDst.AddPrefab(prefabLastMove);
        lastMoveDst.AddParent(gridsRoot.transform);
        lastMoveDst.AddGrid(row2, col2);
        lastMoveDst.AddName("LastMoveDst: " + row2 + " - " + col2);
        lastMoveDst.AddLocalPosition(eGridNext.localPosition.x, eGridNext.localPosition.y);
        lastMoveDst.AddBox(eGridNext.box.width, eGridNext.box.height);

        // The moving piece is taken from the source cell and then written to the destination,
        // leaving the source empty.
        Entity eMe = ePieces[row1, col1];

        eMe.ReplaceGrid(row2, col2);
        eMe.ReplaceLocalPosition(eGridNext.localPosition.x, eGridNext.localPosition.y);

        ePieces[row2, col2] = eMe;
        ePieces[row1, col1] = null;
    }

    #endregion

    #region Count time

    /// <summary>
    /// Null players are ignored, and any running clock is stopped so only one counts at a time.
    /// </summary>
    private void StartCountTime(Player player)
    {
        if (player == null) return;
        if (corCountTime != null)
        {
            StopCoroutine(corCountTime);
        }
        corCountTime = StartCoroutine(IECountTimeThinking(player));
    }
    private void StopCountTime()
    {
        if (corCountTime != null)
        {
            StopCoroutine(corCountTime);
        }
    }

    /// <summary>
    /// thinkTime is the player's total over all turns (InitPlayers zeroes it), tempTime counts
    /// toward the next whole second and fThinkedTime is this turn's time. Online, the bar shows
    /// fThinkedTime / maxThinkSeconds, so 5 s of 10 fills half; only the local side's own clock can
    /// report a timeout.
    /// </summary>
    IEnumerator IECountTimeThinking(Player player)
    {
        TimeString timeString = new TimeString(player.thinkTime);
        Text txtTime = player.isWhite ? txtTimeWhite : txtTimeBlack;
        imageTimeBlack.fillAmount = 0;
        imageTimeWhite.fillAmount = 0;

        secondStartThink = player.thinkTime;

        float tempTime = 0;
        float fThinkedTime = 0;
        // The loop runs until the field curPlayer passes to the other side; player stays fixed on
        // the one whose clock this is, so a turn change ends the coroutine.
        while (curPlayer.isWhite == player.isWhite)
        {
            yield return 0;
            tempTime += Time.deltaTime;
            fThinkedTime += Time.deltaTime;

            if (playMode == PlayMode.OnlinePVP)
            {
                Image image = player.isWhite ? imageTimeWhite : imageTimeBlack;
                image.fillAmount = fThinkedTime / maxThinkSeconds;
            }

            if (tempTime >= 1)
            {
                player.thinkTime++;
                timeString.SetSeconds(player.thinkTime);
                txtTime.text = timeString.GetString();

                if (playMode == PlayMode.OnlinePVP && fThinkedTime >= maxThinkSeconds && player.isWhite == isControlWhite)
                {
                    Singleton<OnlineGameManager>.Instance.TimeUp();
                    StopIfCould();
                }

                tempTime = 0;
            }
        }
    }

    #endregion

    #region Game control

    /// <summary>
    /// Refused while not playing, before data is ready or while the side to move cannot be
    /// controlled, such as during the computer's turn. Afterwards the clock restarts for the side
    /// now to move.
    /// </summary>
    public void Undo()
    {
        if (playState != PlayState.Playing)
        {
            Debug.Log("not state playing");
            return;
        }

        if (!IsReady()) // chess not ready
        {
            return;
        }
        if (!curPlayer.isCanControl)
        {
            return;
        }
        // Against the computer two plies are undone, the AI reply and the human move, so control
        // comes back to the human; with fewer than two recorded (only the computer's opening)
        // nothing is undone. Two-player modes undo a single ply.
        if (playMode == PlayMode.PVP || (playMode == PlayMode.CustomPVP && !lastCustomIsPvc))
        {
            UndoOneMove();
        }
        else if (listActions.Count >= 2)
        {
            UndoOneMove();
            UndoOneMove();
        }

        StartCountTime(curPlayer);
    }

    /// <summary>
    /// Takes back the last engine move and its entity move, removes its record and hands the turn
    /// back to the previous mover.
    /// </summary>
    void UndoOneMove()
    {
        if (listActions.Count < 1)
        {
            return;
        }

        chess.UndoMove();
        UndoMove(listActions[listActions.Count - 1]);
        listActions.RemoveAt(listActions.Count - 1);

        ClearLastMove();
        ClearCurrentSelect();

        curPlayer = curPlayer.opponent;
    }

    /// <summary>
    /// Reverses the newest action, whose piece therefore stands on the destination cell: it goes
    /// back to the source cell, and a captured piece is recreated on the destination through
    /// PieceFactory.
    /// </summary>
    void UndoMove(ChessAction action)
    {
        int row1 = action.row1;
        int col1 = action.col1;
        int row2 = action.row2;
        int col2 = action.col2;
        Entity eGridNext = eBoard.boardEntities.board[row1, col1];
        Entity eMe = ePieces[row2, col2];
        eMe.ReplaceGrid(row1, col1);
        eMe.ReplaceLocalPosition(eGridNext.localPosition.x, eGridNext.localPosition.y);
        ePieces[row1, col1] = eMe;
        ePieces[row2, col2] = null;

        if (action.isPieceDie)
        {
            PieceFactory.CreatePiece(pool, eBoard, row2, col2, action.pieceDie, action.pieceDieOwner);
        }
    }

    /// <summary>
    /// Only a game in Playing is paused; the clock stops and touch handling is refused until
    /// ResumeIfNeed.
    /// </summary>
    public void PauseIfCould()
    {
        if (playState != PlayState.Playing)
        {
            return;
        }
        playState = PlayState.Pause;
        StopCountTime();
    }

    /// <summary>
    /// Only a paused game resumes, and not once the engine reports the game over, so a finished
    /// puzzle stays paused.
    /// </summary>
    public void ResumeIfNeed()
    {
        if (playState != PlayState.Pause)
        {
            return;
        }
        if (IsReady() && chess.isGameEnd)
        {
            return;
        }
        playState = PlayState.Playing;
        StartCountTime(curPlayer);
    }

    /// <summary>
    /// Tray cleanup and leaving online play happen in any state; the state only goes to Menu and
    /// the clock only stops when the game was Playing.
    /// </summary>
    public void StopIfCould()
    {
        if (playMode == PlayMode.CustomPVP && playState == PlayState.Menu)
        {
            Singleton<CustomPvpManager>.Instance.ClearPieces();
        }

        if (playMode == PlayMode.OnlinePVP)
        {
            Singleton<PhotonGameManager>.Instance.QuitOnlineGame();
        }

        if (playState != PlayState.Playing)
        {
            return;
        }
        playState = PlayState.Menu;
        StopCountTime();
    }

    #endregion

    #region Utility

    /// <summary>
    /// Reads the engine directly, so chess must have been created.
    /// </summary>
    public bool IsGameEnd()
    {
        return chess.isGameEnd;
    }

    #endregion
    /// <summary>
    /// Helper
    /// </summary>
    void ClearCurrentSelect()
    {
        // Move markers and the highlight are flagged isDestroy and their references dropped.
        for (int i = 0; i < eMoves.Count; ++i)
        {
            eMoves[i].isDestroy = true;
        }
        eMoves.Clear();
        if (selectLight != null)
        {
            selectLight.isDestroy = true;
            selectLight = null;
        }
        selectPiece = null;
    }

    /// <summary>
    /// Called after every drop and when custom play starts, so no drag target is left over.
    /// </summary>
    void ClearDragTo()
    {
        if (eDragTo != null)
        {
            eDragTo.isDestroy = true;
            eDragTo = null;
        }
    }

    /// <summary>
    /// Flags both last-move markers for destruction; called before new ones are made and on undo
    /// and reset.
    /// </summary>
    void ClearLastMove()
    {
        if (lastMoveDst != null)
        {
            lastMoveDst.isDestroy = true;
            lastMoveDst = null;
        }
        if (lastMoveSrc != null)
        {
            lastMoveSrc.isDestroy = true;
            lastMoveSrc = null;
        }
    }

    /// <summary>
    /// Flags every piece entity for destruction and empties every cell, leaving ePieces ready for
    /// the next FEN.
    /// </summary>
    void ClearAllPieces()
    {
        if (ePieces != null)
        {
            for (int i = 0; i < ROWS; i++)
            {
                for (int j = 0; j < COLS; j++)
                {
                    Entity ePiece = ePieces[i, j];
                    if (ePiece != null)
                    {
                        ePiece.isDestroy = true;
                        ePieces[i, j] = null;
                    }
                }
            }
        }
    }
}
