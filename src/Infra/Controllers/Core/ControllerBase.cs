using System.Collections.Generic;
using XLog;

namespace Infra.Controllers.Core
{
    /// <summary>
    /// A node of the controller tree: children it starts through the ControllerFactory stop with
    /// it, and bubbling events go to its ancestors.
    /// </summary>
    public abstract class ControllerBase
    {
        private readonly List<ControllerBase> _children = new List<ControllerBase>();
        private ControllerBase _parent;

        protected ControllerBase(ControllerFactory controllerFactory)
        {
            ControllerFactory = controllerFactory;
            Logger = LogManager.Default.GetLogger(ControllerName);
        }

        public string ControllerName => GetType().Name;

        protected ControllerFactory ControllerFactory { get; }

        protected Logger Logger { get; }

        public void Start()
        {
            AddEventHandlers();
            OnStart();
        }

        /// <summary>
        /// Children stop first, then this controller.
        /// </summary>
        public void Stop()
        {
            foreach (var child in _children)
            {
                child.Stop();
            }

            _children.Clear();
            OnStop();
            RemoveEventHandlers();
        }

        /// <summary>
        /// Makes a controller through the factory, becomes its parent and starts it.
        /// </summary>
        protected T StartChild<T>(params object[] args) where T : ControllerBase
        {
            var child = ControllerFactory.Create<T>(args);
            child._parent = this;
            _children.Add(child);
            child.Start();
            return child;
        }

        /// <summary>
        /// Hands the event to the parent, then to its parent, up to the root.
        /// </summary>
        protected void DispatchBubblingEvent(object bubblingEvent)
        {
            for (var ancestor = _parent; ancestor != null; ancestor = ancestor._parent)
            {
                ancestor.OnBubblingEvent(bubblingEvent);
            }
        }

        protected virtual void OnBubblingEvent(object bubblingEvent)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void AddEventHandlers()
        {
        }

        protected virtual void RemoveEventHandlers()
        {
        }
    }
}
