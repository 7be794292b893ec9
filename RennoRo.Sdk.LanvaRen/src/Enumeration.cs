/*
 * Base for class-based enumerations whose members are the public static fields declared on each
 * concrete type. Lookups by id or name scan those fields through reflection on every call and
 * return the first match; FromValue throws InvalidOperationException when nothing matches, while
 * Find and Parse return null. Two items are equal when they share runtime type and Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RennoRo.Sdk.LanvaRen;

public abstract class Enumeration : IEquatable<Enumeration>
{
	protected Enumeration(int id, string name)
	{
		(Id, Name) = (id, name);
	}

	public string Name { get; }
	public int Id { get; }

	internal static T FromValue<T>(int value) where T : Enumeration
    {
        return (T)FromValue(typeof(T), value);
    }


    protected static Enumeration FromValue(Type t, int value)
    {
	    var item = FindItem(t, item => item.Id == value);
	    if (item == null)
        {
            throw new InvalidOperationException($"The value {value} is not a valid {t.Name} ID.");
        }

        return item;
    }

    internal static T Find<T>(int value) where T : Enumeration
    {
        return FindItem(typeof(T), item => item.Id == value) as T;
    }

    protected static Enumeration Find(Type t, int value)
    {
        return FindItem(t, item => item.Id == value);
    }

    /// <summary>
    /// Name matching ignores case under the invariant culture, so "pc" finds a field named "PC".
    /// </summary>
    internal static T Parse<T>(string name) where T : Enumeration
    {
        return FindItem(typeof(T), item => string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase)) as T;
    }

    protected static Enumeration Parse(Type enumerationType, string name)
    {
	    return FindItem(enumerationType, item => string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase));
    }

    private static Enumeration FindItem(Type t, Func<Enumeration, bool> predicate)
    {
	    // Returns the first matching field, so if two fields share an id or name only one of them
	    // is ever found.
	    return GetAll(t).FirstOrDefault(predicate);
    }

    public override string ToString() => Name;

    protected static IEnumerable<T> GetAll<T>() where T : Enumeration
    {
	    return GetAll(typeof(T)).Cast<T>();
    }

    /// <summary>
    /// DeclaredOnly skips fields inherited from base classes, and every public static field on the
    /// type must hold an Enumeration or the Cast fails when the sequence is enumerated.
    /// </summary>
    static IEnumerable<Enumeration> GetAll(Type enumType)
    {
	    return enumType
		    .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
		    .Select(f => f.GetValue(null))
		    .Cast<Enumeration>();
    }

    public override bool Equals(object obj) => Equals(obj as Enumeration);

    public bool Equals(Enumeration other) =>
	    other != null
	    && GetType().Equals(other.GetType())
	    && Id.Equals(other.Id);

    /// <summary>
    /// Includes the runtime type as well as Id, matching Equals, which treats equal ids in
    /// different subclasses as unequal.
    /// </summary>
    public override int GetHashCode()
    {
	    int hashCode = 1460282102;
	    hashCode = hashCode * -1521134295 + this.GetType().GetHashCode();
	    hashCode = hashCode * -1521134295 + this.Id.GetHashCode();
	    return hashCode;
    }
}
