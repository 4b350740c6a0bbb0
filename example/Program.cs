using System;
using System.IO;
using System.Linq;
using Infra.Logging.Sending;
using QuickPrimitives;
using Unity.Notifications.Android;
using UnityEngine;
using XLog;
using Xpool;
using XPool.Table.ECS.Components;

namespace Example
{
    /// <summary>
    /// Plays the host, an Android device: adds the game's start to a GameObject and sends it what
    /// the engine would, printing what each step gave.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Application.platform = RuntimePlatform.Android;
            var start = new GameObject("Game").AddComponent<GameStart>();

            Engine.SendFocus(false);
            PrintPending("Focus lost");
            Engine.SendFocus(true);
            PrintPending("Focus regained");

            var entityManager = start.World.EntityManager;
            var bottle = new GameObject("Bottle");
            var bottleEntity = entityManager.CreateEntity();
            entityManager.AddComponentData(bottleEntity, new InteractableTableObjectData());
            entityManager.AddComponentObject(bottleEntity, bottle.AddComponent<InteractableTableObjectComponents>());
            var trickShot = entityManager.CreateEntity();
            entityManager.AddComponentData(trickShot, new TrickShot());
            var hit = entityManager.CreateEntity();
            entityManager.AddComponentData(hit, new CollisionEvent { Other = bottleEntity });
            Engine.Frame();
            Console.WriteLine($"Trick shot hits the bottle: on the table {bottle.activeSelf}");
            entityManager.AddComponentData(hit, new EventProcessed());
            entityManager.AddComponentData(entityManager.CreateEntity(), new Foul());
            Engine.Frame();
            entityManager.DestroyEntity(trickShot);
            Engine.Frame();
            Console.WriteLine($"Trick shot ends with a foul: on the table {bottle.activeSelf}");

            var path = start.LogSenderFacade.Send(TimeSpan.FromMinutes(42)).Result;
            Console.WriteLine($"Logs sent to {path}:{Environment.NewLine}{File.ReadAllText(path)}");

            var properties = new QcBaseProperties();
            properties.CopyFrom(new QcBaseProperties { offset = new Vector3(1, 2, 3), addCollider = false });
            Console.WriteLine($"Copied properties: offset {properties.offset}, collider {properties.addCollider}");

            Engine.Frame(KeyCode.Escape);
            PrintPending("Escape released, the game quits");
            Console.WriteLine("Last logs:");
            foreach (var log in LogManager.Default.Config.GetLogs(4)) Console.WriteLine("  " + log);
        }

        private static void PrintPending(string step)
        {
            Console.WriteLine($"{step}: {AndroidNotificationCenter.Pending.Count} notification(s) pending");
            foreach (var notification in AndroidNotificationCenter.Pending.Values.Select(p => p.Notification))
            {
                Console.WriteLine($"  {notification.Title}: {notification.Text} at {notification.FireTime:G}, every {notification.RepeatInterval}");
            }
        }
    }
}
