/*
 * World gives each test a fresh game. ResetStatics clears the game assembly's writable static
 * fields and reruns their type initializers. Launch then sends engine logging into Log, starts a
 * GameHost on the data folder and runs Host.Wait(1.5f). The assembly attribute runs tests one at a
 * time because they share these statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new world for one test: the game's statics back to their start values, a new data folder, and
/// the game started as Host/ starts it.
/// </summary>
public sealed class World
{
    public readonly string DataPath;
    public readonly List<string> Log = new List<string>();
    public GameHost Host;

    public World(bool launch = true, string dataPath = null)
    {
        // Without a given path, each World gets its own new temporary folder.
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        if (launch)
        {
            Launch();
        }
    }

    public void Launch()
    {
        // Statics are reset before the host is built, so it starts from their initial values.
        ResetStatics();
        EngineLoop.LogSink = Log.Add;
        Host = new GameHost(DataPath);
        Host.Wait(1.5f);
    }

    public static void ResetStatics()
    {
        foreach (var type in typeof(GameLogic).Assembly.GetTypes())
        {
            // Open generic types are skipped because their static fields cannot be set without
            // type arguments.
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants and readonly fields are left alone; the rest become default or null
                // until the initializer below reassigns them.
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            if (type.TypeInitializer != null)
            {
                // ConstructorInfo.Invoke does not run a type initializer again; a direct call does.
                var rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }

    public string Do(string command)
    {
        return Host.Execute(command);
    }

    public static T Find<T>(string path) where T : Component
    {
        var found = GameHost.Find(path);
        // Returns null when nothing is found at the path.
        return found == null ? null : found.GetComponent<T>();
    }
}
