using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Follows the table's state: OnTrickShot runs on each update while a TrickShot entity exists,
    /// OnTrickShotEnd once on the first update after the last one is gone.
    /// </summary>
    public abstract class XPoolStateSystem : ComponentSystem
    {
        [Inject]
        TrickShotData _trickShotData;

        bool _isTrickShot;

        protected override void OnUpdate()
        {
            if (_trickShotData.Length > 0)
            {
                _isTrickShot = true;
                OnTrickShot();
            }
            else if (_isTrickShot)
            {
                _isTrickShot = false;
                OnTrickShotEnd();
            }
        }

        protected abstract void OnTrickShot();

        protected abstract void OnTrickShotEnd();

        struct TrickShotData
        {
            [ReadOnly]
            public ComponentDataArray<TrickShot> TrickShot;

            public readonly int Length;
        }
    }
}
