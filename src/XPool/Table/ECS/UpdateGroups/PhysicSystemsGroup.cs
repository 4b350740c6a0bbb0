namespace XPool.Table.ECS.UpdateGroups
{
    /// <summary>
    /// The update group of the systems that react to the table's physics.
    /// </summary>
    public class PhysicSystemsGroup
    {
    }
}
