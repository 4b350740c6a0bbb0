using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    /// <summary>
    /// A collision that the physics reported; Other is the entity that was hit.
    /// </summary>
    public struct CollisionEvent : IComponentData
    {
        public Entity Other;
    }

    /// <summary>
    /// Marks an event that a system has already handled.
    /// </summary>
    public struct EventProcessed : IComponentData
    {
    }

    public struct Foul : IComponentData
    {
    }

    /// <summary>
    /// Marks a table object whose InteractableTableObjectComponents react to hits.
    /// </summary>
    public struct InteractableTableObjectData : IComponentData
    {
    }

    /// <summary>
    /// Exists while a trick shot lasts.
    /// </summary>
    public struct TrickShot : IComponentData
    {
    }
}
