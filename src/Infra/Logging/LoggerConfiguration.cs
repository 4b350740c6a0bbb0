/*
 * Unity asset that lists named log groups, each with an on/off flag; the enabled names are read
 * when logging starts up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Infra.Logging
{
    [CreateAssetMenu(fileName = "LoggerConfiguration", menuName = "Configurations/Loggin configuration")]
    public class LoggerConfiguration : ScriptableObject
    {
        [Serializable]
        public class LogGroup
        {
            [SerializeField] private string _name = "Default";
            [SerializeField] private bool _enabled = true;

            public string Name => _name;
            public bool Enabled => _enabled;
        }

        [SerializeField] private List<LogGroup> _logGroups;

        /// <summary>
        /// Yields the names of enabled entries in list order, and duplicate names pass through
        /// unchanged.
        /// </summary>
        public IEnumerable<string> EnabledGroups => _logGroups
            .FindAll(item => item.Enabled)
            .Select(item => item.Name);
    }
}
