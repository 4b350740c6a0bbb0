using System.Collections.Generic;
using Infra.Controllers.Core;
using Infra.Observers;
using UnityEngine;

namespace Xpool
{
  /// <summary>
  /// The top of the controller tree: runs AppObserverController with the game's observers, quits
  /// when the player asks to, and stops everything when the app is quitting.
  /// </summary>
  public class RootController : ControllerBase
  {
    private readonly IList<IObserver> _observers;
    private readonly ApplicationEvents _appEvents;

    public RootController(IList<IObserver> observers, ApplicationEvents appEvents, ControllerFactory controllerFactory)
      : base(controllerFactory)
    {
      _observers = observers;
      _appEvents = appEvents;
    }

    protected override void OnStart()
    {
      StartChild<AppObserverController>(_observers, _appEvents);
    }

    protected override void AddEventHandlers()
    {
      _appEvents.PlayerWantsToQuit += Application.Quit;
    }

    protected override void RemoveEventHandlers()
    {
      _appEvents.PlayerWantsToQuit -= Application.Quit;
    }

    protected override void OnBubblingEvent(object bubblingEvent)
    {
      if (bubblingEvent is ApplicationQuttingEvent)
      {
        Stop();
      }
    }
  }
}
