/*
 * Gives each static category field a registered XLog category id, or -1 when its group is switched
 * off. It does this by reflecting over the class's static fields and matching their names against
 * the enabled group names.
 */
using System;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;
using XLog;
using System.Linq;
using XLog.Categories;

namespace Infra.Logging
{
    public class LogGroups
    {
        public static long Initialization;
        public static long Authentification;
        public static long Controllers;
        public static long Network;
        public static long PopUp;
        public static long UnityMainThreadDispatcher;
        public static long Store;
        
        public void Initialize(LogConfig config, LoggerConfiguration loggerConfiguration)
        {
            // A null configuration leaves this null, so every field gets registered.
            var enabledGroups = loggerConfiguration?.EnabledGroups;
            GetType()
                .GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .ToList()
                .ForEach(g => g.SetValue(null, enabledGroups == null || enabledGroups.Contains(g.Name) ? config.CategoryRegistrar.Register(g.Name) : -1));
        }
    }
}
