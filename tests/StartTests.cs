/*
 * Runs GameStart as a whole through the engine and checks one property copy helper. The first test
 * puts a bottle entity, a trick shot and a collision with the bottle into the GameStart world,
 * then advances a frame, drops focus and presses Escape, so the table system, notification logging
 * and quit bubbling are all seen from one setup. The second test checks QcBaseProperties.CopyFrom.
 */
using QuickPrimitives;
using UnityEngine;
using Xpool;
using XPool.Table.ECS.Components;
using Xunit;

namespace Tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void StartJoinsThePartsWhenAddedAndUpdatesTheTableEachFrame()
        {
            // The added component supplies the World that the entities below go into before the
            // first frame.
            var start = new GameObject("Game").AddComponent<GameStart>();
            var entityManager = start.World.EntityManager;
            var bottle = entityManager.CreateEntity();
            entityManager.AddComponentData(bottle, new InteractableTableObjectData());
            var bottleObject = new GameObject("Bottle");
            entityManager.AddComponentObject(bottle, bottleObject.AddComponent<InteractableTableObjectComponents>());
            entityManager.AddComponentData(entityManager.CreateEntity(), new TrickShot());
            entityManager.AddComponentData(entityManager.CreateEntity(), new CollisionEvent { Other = bottle });

            // One frame runs the table update, which hides the bottle hit during the trick shot.
            Engine.Frame();
            Engine.SendFocus(false);
            Engine.Frame(KeyCode.Escape);

            Assert.False(bottleObject.activeSelf);
            Assert.Contains("Local notification", Logs);
            Assert.Contains("[Controllers] AppObserverController: OnApplicationQutting", Logs);
        }

        [Fact]
        public void CopyFromTakesEveryPropertyAndThrowsWithoutASource()
        {
            var copy = new QcBaseProperties();
            copy.CopyFrom(new QcBaseProperties { offset = new Vector3(1, 2, 3), genTextureCoords = false, genLightmapUvs = true, addCollider = false });

            // Comparing the vector as text avoids writing out a vector equality check.
            Assert.Equal(("(1, 2, 3)", false, true, false), (copy.offset.ToString(), copy.genTextureCoords, copy.genLightmapUvs, copy.addCollider));
            // A null source throws NullReferenceException rather than an argument exception.
            Assert.Throws<System.NullReferenceException>(() => copy.CopyFrom(null));
        }
    }
}
