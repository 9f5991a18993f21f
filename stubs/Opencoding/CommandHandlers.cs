// Stand-in for the Opencoding TouchConsole: [CommandHandler] registration, a typed command line runner, and the console's visibility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute { }

    public static class CommandHandlers
    {
        static readonly Dictionary<string, MethodInfo> Commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public static IEnumerable<string> Names => Commands.Keys.OrderBy(n => n);

        /// <summary>Registers every static method of the type marked [CommandHandler], private ones too.</summary>
        public static void RegisterCommandHandlers(Type type)
        {
            foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.IsDefined(typeof(CommandHandlerAttribute), true)) Commands[m.Name] = m;
        }

        /// <summary>Runs "Name arg1 "arg two" ...". An unknown command or a missing, extra or wrongly typed argument is reported and nothing runs.</summary>
        public static bool Execute(string line)
        {
            var words = Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (words.Count == 0 || !Commands.TryGetValue(words[0], out var method))
                return Fail("Unknown command: " + (words.Count == 0 ? "(empty)" : words[0]));
            var ps = method.GetParameters();
            if (words.Count - 1 > ps.Length)
                return Fail($"{method.Name} takes {ps.Length} argument(s), got {words.Count - 1}");
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                var p = ps[i];
                if (i + 1 >= words.Count)
                {
                    if (!p.HasDefaultValue) return Fail($"{method.Name}: missing argument '{p.Name}' ({p.ParameterType.Name})");
                    args[i] = p.DefaultValue;
                }
                else if (!TryConvert(words[i + 1], p.ParameterType, out args[i]))
                    return Fail($"{method.Name}: argument '{p.Name}' must be {p.ParameterType.Name}, got '{words[i + 1]}'");
            }
            Engine.Guard(() => method.Invoke(null, args));
            return true;
        }

        static bool Fail(string message)
        {
            Debug.Log(message);
            return false;
        }

        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            var c = CultureInfo.InvariantCulture;
            if (type == typeof(string)) value = text;
            else if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, c, out var i)) value = i;
            else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, c, out var f)) value = f;
            else if (type == typeof(bool) && bool.TryParse(text, out var b)) value = b;
            else if (type.IsEnum)
            {
                var name = Enum.GetNames(type).FirstOrDefault(n => string.Equals(n, text, StringComparison.OrdinalIgnoreCase));
                if (name != null) value = Enum.Parse(type, name);
            }
            return value != null;
        }
    }
}

namespace Opencoding.Console
{
    public static class DebugConsole
    {
        static bool _visible;

        public static bool IsVisible
        {
            get => _visible;
            set
            {
                // Only the flag is stored and logged; no console appears, unlike the TouchConsole,
                // whose IsVisible shows or hides it on screen.
                _visible = value;
                Debug.Log(value ? "console shown" : "console hidden");
            }
        }
    }
}
