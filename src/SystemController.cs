/*
 * A Unity behaviour that builds the Entitas system pipeline once and runs it every frame. Start
 * calls Init, which fills the shared pools, takes the core pool, builds the systems and
 * initializes them. Update then executes the whole pipeline each frame.
 */
using Entitas;
using Systems;
using UnityEngine;

public class SystemController : MonoBehaviour {

    Entitas.Systems systems;
    bool isStart = false;

    public SystemController() {
    }

    private void Start() {
        Init();
    }

    public void Init()
    {
        // The flag makes Init run only once, whether it is reached from Start or called directly
        // from other code.
        if(!isStart)
        {
            isStart = true;

            // initialize entity pools
            Pools.sharedInstance.SetAllPools();

            // setup systems
            Pool pool = Pools.sharedInstance.core;

            systems = CreateSystems(pool);
            systems.Initialize();
        }
    }
	    
    void Update () {
        // Unity calls Start before the first Update, so systems is already built here.
        systems.Execute();
	}

    /// <summary>
    /// Systems run in the order they are added, with DestroySystem last, so the earlier systems act
    /// on an entity in a pass before it is destroyed.
    /// </summary>
    static Entitas.Systems CreateSystems(Pool pool) {
        return new Entitas.Systems()
            .Add(pool.CreateSystem(new CreateBoardSystem()))
            .Add(pool.CreateSystem(new SetFenSystem()))
            .Add(pool.CreateSystem(new FlipChessSystem()))
            .Add(pool.CreateSystem(new ClonePrefabSystem()))
            .Add(pool.CreateSystem(new SetParentSystem()))
            .Add(pool.CreateSystem(new PieceTouchSystem()))
            .Add(pool.CreateSystem(new MoveTouchSystem()))
            .Add(pool.CreateSystem(new SetPositionSystem()))
            .Add(pool.CreateSystem(new SetLocalPositionSystem()))
            .Add(pool.CreateSystem(new SetScaleSystem()))
            .Add(pool.CreateSystem(new GridNameSystem()))
            .Add(pool.CreateSystem(new SetNameSystem()))
            .Add(pool.CreateSystem(new SetColorSystem()))
            .Add(pool.CreateSystem(new SetSpriteSystem()))
            .Add(pool.CreateSystem(new SpriteFitBoxSystem()))
            .Add(pool.CreateSystem(new DestroySystem()));
    }
}
