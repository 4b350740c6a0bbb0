// Stand-in for Unity's ECS (Unity.Entities) and Unity.Collections, host code: only what this
// project calls. A system's Update fills its [Inject] groups from the entities, then runs OnUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Unity.Collections
{
    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}

namespace Unity.Entities
{
    /// <summary>
    /// Unity's Entity also carries a Version. This stub has only Index, and EntityManager never
    /// reuses an index.
    /// </summary>
    public struct Entity
    {
        public int Index;
    }

    public interface IComponentData
    {
    }

    public struct SubtractiveComponent<T> where T : struct, IComponentData
    {
    }

    /// <summary>
    /// Unlike Unity's ComponentDataArray, this one has no Length, so the count comes only from the
    /// group's own Length field.
    /// </summary>
    public struct ComponentDataArray<T> where T : struct, IComponentData
    {
        private readonly object[] _items;

        internal ComponentDataArray(object[] items)
        {
            _items = items;
        }

        public T this[int index] => (T)_items[index];
    }

    public struct EntityArray
    {
        private readonly Entity[] _entities;

        internal EntityArray(Entity[] entities)
        {
            _entities = entities;
        }

        public Entity this[int index] => _entities[index];
    }

    public sealed class UpdateInGroupAttribute : Attribute
    {
        /// <summary>
        /// This stub ignores the group type, whereas Unity uses it to order the system's updates
        /// within that group.
        /// </summary>
        public UpdateInGroupAttribute(Type groupType)
        {
        }
    }

    public sealed class AlwaysUpdateSystemAttribute : Attribute
    {
    }

    public sealed class DisableAutoCreationAttribute : Attribute
    {
    }

    public sealed class InjectAttribute : Attribute
    {
    }

    public class EntityManager
    {
        private readonly Dictionary<int, Dictionary<Type, object>> _entities = new Dictionary<int, Dictionary<Type, object>>();
        private int _lastIndex;

        internal IEnumerable<KeyValuePair<int, Dictionary<Type, object>>> Entities => _entities;

        public Entity CreateEntity()
        {
            _entities[++_lastIndex] = new Dictionary<Type, object>();
            return new Entity { Index = _lastIndex };
        }

        public void DestroyEntity(Entity entity) => _entities.Remove(entity.Index);

        public void AddComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData =>
            _entities[entity.Index][typeof(T)] = componentData;

        public void AddComponentObject(Entity entity, object componentObject) =>
            _entities[entity.Index][componentObject.GetType()] = componentObject;

        public bool HasComponent<T>(Entity entity) =>
            _entities.TryGetValue(entity.Index, out var components) && components.ContainsKey(typeof(T));

        public T GetComponentObject<T>(Entity entity) => (T)_entities[entity.Index][typeof(T)];
    }

    public abstract class ComponentSystem
    {
        protected internal EntityManager EntityManager { get; internal set; }

        /// <summary>
        /// Fills each [Inject] group, its base classes' too, then runs OnUpdate.
        /// </summary>
        public void Update()
        {
            for (var type = GetType(); type != typeof(ComponentSystem); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute))) field.SetValue(this, Fill(field.FieldType));
                }
            }

            // This stub runs OnUpdate on every call, even when no injected group matches any
            // entity. Unity skips the update in that case unless the system has
            // AlwaysUpdateSystem.
            OnUpdate();
        }

        protected abstract void OnUpdate();

        /// <summary>
        /// A group holds the entities that have every ComponentDataArray type and no
        /// SubtractiveComponent type; Length is their count.
        /// </summary>
        private object Fill(Type groupType)
        {
            var fields = groupType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var required = fields.Select(f => ComponentType(f, typeof(ComponentDataArray<>))).Where(t => t != null).ToArray();
            var excluded = fields.Select(f => ComponentType(f, typeof(SubtractiveComponent<>))).Where(t => t != null).ToArray();
            var matches = EntityManager.Entities
                .Where(e => required.All(e.Value.ContainsKey) && !excluded.Any(e.Value.ContainsKey))
                .ToArray();

            var group = Activator.CreateInstance(groupType);
            foreach (var field in fields)
            {
                var component = ComponentType(field, typeof(ComponentDataArray<>));
                if (component != null)
                {
                    var items = matches.Select(e => e.Value[component]).ToArray();
                    field.SetValue(group, Activator.CreateInstance(field.FieldType,
                        BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { items }, null));
                }
                else if (field.FieldType == typeof(EntityArray))
                {
                    field.SetValue(group, new EntityArray(matches.Select(e => new Entity { Index = e.Key }).ToArray()));
                }
                else if (field.Name == "Length")
                {
                    field.SetValue(group, matches.Length);
                }
            }

            return group;
        }

        private static Type ComponentType(FieldInfo field, Type genericType) =>
            field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == genericType
                ? field.FieldType.GetGenericArguments()[0]
                : null;
    }

    public class World
    {
        public EntityManager EntityManager { get; } = new EntityManager();

        public T CreateManager<T>() where T : ComponentSystem, new() => new T { EntityManager = EntityManager };
    }
}
