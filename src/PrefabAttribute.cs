/*
 * Class attribute, inherited by subclasses, holding a path string and a persistence flag that
 * defaults to false.
 */
using System;

// Prefabを利用するときにPathを記述しアタッチしてください。
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
    public readonly string Path;
    public readonly bool Persistent;

    public PrefabAttribute(string path, bool persistent = default(bool))
    {
        Path = path;
        Persistent = persistent;
    }
}
