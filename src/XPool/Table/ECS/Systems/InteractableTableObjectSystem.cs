/*
 * Each time OnTrickShot runs, every collision event without EventProcessed whose Other entity
 * carries InteractableTableObjectData triggers that object's Interact, and the object is
 * remembered. When the trick shot ends, any foul reverts every remembered object through Undo, and
 * the list is then cleared.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [AlwaysUpdateSystem, DisableAutoCreation]
    public class InteractableTableObjectSystem : XPoolStateSystem
    {
        [Inject]
        CollisionData _collisionData;

        [Inject]
        FoulData _foulData;

        /// <summary>
        /// Entries build up across OnTrickShot calls until the shot ends; an object hit twice is
        /// stored twice, so Undo runs once per entry.
        /// </summary>
        List<InteractableTableObjectComponents> _interactables = new List<InteractableTableObjectComponents>();

        protected override void OnTrickShot()
        {
            for (int i = 0; i < _collisionData.Length; i++)
            {
                var collision = _collisionData.Collision[i];
                if (EntityManager.HasComponent<InteractableTableObjectData>(collision.Other))
                {
                    var interactable = EntityManager.GetComponentObject<InteractableTableObjectComponents>(collision.Other);
                    interactable.Interact();
                    _interactables.Add(interactable);
                }
            }
        }

        protected override void OnTrickShotEnd()
        {
            // A single Foul entity is enough to revert everything.
            if (_foulData.Length > 0)
            {
                foreach (var interactable in _interactables)
                {
                    interactable.Undo();
                }
            }
            // The list is cleared whether or not there was a foul, so no interaction carries into
            // the next shot.
            _interactables.Clear();
        }

        struct CollisionData
        {
            [ReadOnly]
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<CollisionEvent> Collision;
            
            /// <summary>
            /// Leaves collision events already tagged EventProcessed out of this group.
            /// </summary>
            SubtractiveComponent<EventProcessed> _eventProcessed;
            public readonly int Length;
        }

        struct FoulData
        {
            [ReadOnly]
            public EntityArray Entities;
            [ReadOnly]
            public ComponentDataArray<Foul> Foul;

            public readonly int Length;
        }
    }
}
