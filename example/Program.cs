/*
 * Runs the game the way an Android host would and prints what each step leaves behind. Adding
 * GameStart to a GameObject runs its Awake at once, which builds the game's parts. After that, the
 * program drives everything only through Engine calls: focus changes, then frames over hand-made
 * table entities, then a frame with Escape released. In between it sends the logs to a file,
 * copies a set of properties and reads the pending notifications back.
 */
using System;
using System.IO;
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
    /// Plays the host, an Android device: adds the game's start to a GameObject, sends it what the
    /// engine would and prints what each step gave.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Must come before GameStart is added, because AddComponent runs Awake at once and
            // Awake picks the notification processor from this platform.
            Application.platform = RuntimePlatform.Android;
            var start = new GameObject("Game").AddComponent<GameStart>();
            Engine.SendFocus(false);
            PrintPending("Focus lost");
            Engine.SendFocus(true);
            PrintPending("Focus regained");

            // These entities live in GameStart's World, the same EntityManager its
            // InteractableTableObjectSystem reads, so the next frame sees them.
            var entities = start.World.EntityManager;
            var bottle = new GameObject("Bottle");
            var bottleEntity = entities.CreateEntity();
            entities.AddComponentData(bottleEntity, new InteractableTableObjectData());
            // AddComponentObject keys the object by its runtime type, which is what a later
            // GetComponentObject<InteractableTableObjectComponents> looks up.
            entities.AddComponentObject(bottleEntity, bottle.AddComponent<InteractableTableObjectComponents>());
            var trickShot = entities.CreateEntity();
            entities.AddComponentData(trickShot, new TrickShot());
            // Other points at the bottle entity, so the collision leads back to the bottle's data
            // and MonoBehaviour.
            entities.AddComponentData(entities.CreateEntity(), new CollisionEvent { Other = bottleEntity });
            Engine.Frame();
            Console.WriteLine($"Trick shot hits the bottle: bottle on the table {bottle.activeSelf}");
            entities.AddComponentData(entities.CreateEntity(), new Foul());
            // Once no TrickShot entity is left, an XPoolStateSystem that saw one on an earlier
            // update calls OnTrickShotEnd on its next update.
            entities.DestroyEntity(trickShot);
            Engine.Frame();
            Console.WriteLine($"Trick shot ends with a foul: bottle on the table {bottle.activeSelf}");

            // Result blocks until the send task ends, and its value is used below as the path of a
            // file to read.
            var path = start.LogSenderFacade.Send(TimeSpan.FromMinutes(42)).Result;
            Console.WriteLine($"Logs sent to {path}:{Environment.NewLine}{File.ReadAllText(path)}");
            var properties = new QcBaseProperties();
            properties.CopyFrom(new QcBaseProperties { offset = new Vector3(1, 2, 3), addCollider = false });
            Console.WriteLine($"Properties copied: offset {properties.offset}, collider {properties.addCollider}");

            // Escape counts as released only during this frame: Input.GetKeyUp reads
            // Engine.ReleasedKeys, which Frame empties afterwards.
            Engine.Frame(KeyCode.Escape);
            PrintPending("Escape released, the game quits");
            Console.WriteLine("Last logs:" + Environment.NewLine + string.Join(Environment.NewLine, LogManager.Default.Config.GetLogs(3)));
        }

        private static void PrintPending(string step)
        {
            Console.WriteLine($"{step}: {AndroidNotificationCenter.Pending.Count} notification(s) pending");
            foreach (var (notification, _) in AndroidNotificationCenter.Pending.Values)
            {
                // RepeatInterval is nullable, so a notification without a repeat prints an empty
                // interval.
                Console.WriteLine($"  {notification.Title}: {notification.Text} at {notification.FireTime:G}, every {notification.RepeatInterval}");
            }
        }
    }
}
