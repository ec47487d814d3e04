// The host's part: the engine's frame loop and the game's calls, one call a line from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

Adunion4Unity ads = Adunion4Unity.Instance;
ads.Load();
// Runs one frame before reading input, so anything Load scheduled gets its first tick.
Engine.RunFrame(0.1f);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    string[] values = words.Skip(1).ToArray();
    if (words[0] == "wait" && values.Length == 1 && float.TryParse(values[0], out float seconds))
    {
        // Steps in 0.1 s frames. For example, "wait 0.25" runs three frames (t = 0, 0.1, 0.2) and
        // stops at 0.3, so a wait can overshoot by up to one frame.
        for (float t = 0; t < seconds; t += 0.1f)
            Engine.RunFrame(0.1f);
        continue;
    }
    if (words[0] == "touch" && values.Length == 2 && float.TryParse(values[0], out float x) && float.TryParse(values[1], out float y))
    {
        // The touch lasts until the next RunFrame, which clears Input.touches, so only the next
        // call sees it.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2 { x = x, y = y } } };
        continue;
    }
    // Matches a public method by name and argument count and keeps only candidates whose arguments
    // all parse. Candidates with fewer string parameters come first, so words that parse as int or
    // bool go to an int or bool overload ahead of a string one.
    var call = typeof(Adunion4Unity).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
        .Where(m => m.Name == words[0] && m.GetParameters().Length == values.Length)
        .Select(m => new { m, arguments = m.GetParameters().Select((p, i) => Arg(values[i], p.ParameterType)).ToArray() })
        .Where(c => !c.arguments.Contains(null))
        .OrderBy(c => c.m.GetParameters().Count(p => p.ParameterType == typeof(string)))
        .FirstOrDefault();
    if (call == null)
    {
        Debug.Log("+++ no such call: " + line);
        continue;
    }
    // The callbacks are set before Invoke because the SDK can answer during the call itself.
    if (words[0] == "ShowVideoAd")
        AdVedioCallBack.Instance.SetCallback(() => Debug.Log("+++ game: reward"));
    if (words[0] == "Pay")
        AdPayCallback.Instance.SetCallback(payStr => Debug.Log("+++ game: purchased " + payStr));
    object result = call.m.Invoke(ads, call.arguments);
    if (call.m.ReturnType != typeof(void))
        Debug.Log("+++ " + words[0] + ": " + result);
    Engine.RunFrame(0.1f);
}

// Null means the word does not fit the type, and that candidate method is dropped.
static object Arg(string text, Type type)
{
    if (type == typeof(int))
        return int.TryParse(text, out int i) ? i : null;
    if (type == typeof(bool))
        return bool.TryParse(text, out bool b) ? b : null;
    return type == typeof(string) ? text : null;
}
