/*
 * Starts and stops a supplied list of observers from the controller's start and stop hooks. It
 * also turns the application quitting notification into an ApplicationQuttingEvent handed to
 * DispatchBubblingEvent. The quitting subscription is added and removed alongside the base class's
 * own handlers.
 */
using System.Collections.Generic;
using Infra.Controllers.Core;
using Infra.Logging;

namespace Infra.Observers
{
    public interface IObserver
    {
        void Start();

        void Stop();
    }
    
    public sealed class AppObserverController : ControllerBase
    {
        private readonly IList<IObserver> _observers;
        private readonly ApplicationEvents _appEvents;

        public AppObserverController(
            IList<IObserver> observers,
            ApplicationEvents appEvents,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            // The caller's list is kept by reference, so later changes to it affect which
            // observers are started and stopped.
            _observers = observers;
            _appEvents = appEvents;
        }

        protected override void OnStop()
        {
            foreach (var observer in _observers)
            {
                observer.Stop();
            }
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            // Subscribing here means quitting is only reported while these handlers are attached,
            // and the matching removal below must stay paired with it.
            _appEvents.ApplicationQuitting += OnApplicationQutting;
        }

        protected override void RemoveEventHandlers()
        {
            base.RemoveEventHandlers();
            _appEvents.ApplicationQuitting -= OnApplicationQutting;
        }

        protected override void OnStart()
        {
            foreach (var observer in _observers)
            {
                observer.Start();
            }
        }

        private void OnApplicationQutting()
        {
            Logger.Info(LogGroups.Controllers, $"OnApplicationQutting '{ControllerName}'");
            // Turns the plain C# event into a controller event, with a log line naming this
            // controller first.
            DispatchBubblingEvent(new ApplicationQuttingEvent());
        }
    }
}
