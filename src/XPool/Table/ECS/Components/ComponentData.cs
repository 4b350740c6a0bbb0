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

    public struct EventProcessed : IComponentData
    {
    }

    public struct Foul : IComponentData
    {
    }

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
