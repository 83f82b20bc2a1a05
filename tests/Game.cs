using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the start anew (PlayerPrefs in memory only) and plays steps as the start reads them.
public abstract class Game
{
    /// <summary>
    /// With no file Save writes nothing, so tests leave no prefs; the static engine state is why
    /// parallel runs are off.
    /// </summary>
    protected Game() => Program.Boot(null);

    protected static void Play(params string[] steps)
    {
        foreach (var step in steps)
        {
            Program.Step(step);
        }
    }

    protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static void PutPlayerAt(float x, float y) => Find("Player").transform.position = new Vector3(x, y, 0);
}
