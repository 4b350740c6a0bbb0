/*
 * Drives InteractableTableObjectSystem directly in its own World, without GameStart. The
 * constructor creates a bottle entity tied to a GameObject and a TrickShot entity; tests add
 * CollisionEvent, EventProcessed and Foul entities, call Update, and check whether the bottle
 * GameObject is active. EndTrickShot destroys the TrickShot and runs one more Update, the step at
 * which a foul undoes the hits.
 */
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.Systems;
using Xunit;

namespace Tests
{
    public class TableTests : HostTest
    {
        private readonly World _world = new World();
        private readonly InteractableTableObjectSystem _system;
        private readonly GameObject _bottle = new GameObject("Bottle");
        private readonly Entity _bottleEntity;
        private readonly Entity _trickShot;

        public TableTests()
        {
            _system = _world.CreateManager<InteractableTableObjectSystem>();
            _bottleEntity = Create(new InteractableTableObjectData());
            _world.EntityManager.AddComponentObject(_bottleEntity, _bottle.AddComponent<InteractableTableObjectComponents>());
            _trickShot = Create(new TrickShot());
        }

        /// <summary>
        /// Creates an entity holding a single component value.
        /// </summary>
        private Entity Create<T>(T data) where T : struct, IComponentData
        {
            var entity = _world.EntityManager.CreateEntity();
            _world.EntityManager.AddComponentData(entity, data);
            return entity;
        }

        private void EndTrickShot()
        {
            // Removing the TrickShot entity ends the shot for the following Update.
            _world.EntityManager.DestroyEntity(_trickShot);
            _system.Update();
        }

        [Fact]
        public void TrickShotHitsKnockObjectsOffAndAFoulAtItsEndUndoesThem()
        {
            // A collision with the bottle during the trick shot deactivates its GameObject on the
            // next update.
            var hit = Create(new CollisionEvent { Other = _bottleEntity });
            _system.Update();
            Assert.False(_bottle.activeSelf);

            _world.EntityManager.DestroyEntity(hit);
            // A Foul present when the shot ends brings the knocked-off bottle back.
            Create(new Foul());
            EndTrickShot();
            Assert.True(_bottle.activeSelf);
        }

        [Fact]
        public void ProcessedCollisionsArePassedOverAndNoFoulLeavesObjectsOff()
        {
            // Marked EventProcessed, this collision is skipped and the bottle stays active.
            _world.EntityManager.AddComponentData(Create(new CollisionEvent { Other = _bottleEntity }), new EventProcessed());
            _system.Update();
            Assert.True(_bottle.activeSelf);

            Create(new CollisionEvent { Other = _bottleEntity });
            _system.Update();
            // Ending the shot with no Foul leaves the bottle knocked off.
            EndTrickShot();
            Assert.False(_bottle.activeSelf);
        }
    }
}
