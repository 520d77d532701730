 /*
  * Two extension helpers. One finds a public method on a type by name and by whether it is
  * generic. The other splits a flags enum value into the individual members it contains, leaving
  * out any member wholly covered by an exclusion mask.
  */
 using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class TypeExtensions
{
    public static MethodInfo GetMethod(this Type type, string name, bool isGeneric)
    {
        if (type == null) {
            throw new ArgumentNullException ("type");
        }

        if (string.IsNullOrEmpty (name)) {
            throw new ArgumentNullException("name");
        }

        // Returns the first public method whose name and generic-ness both match, or null when
        // none does.
        return type
            .GetMethods ()
            .FirstOrDefault (method => method.Name == name && method.IsGenericMethod == isGeneric);
    }

	public static List<T> BreakApart<T> (this T composite, T exclude)
			where T : struct, IConvertible, IComparable, IFormattable
	{
		if (!typeof (T).IsEnum) {
			throw new ArgumentException ("T must be an enumerated type");
		}

		// Both values go through IConvertible to int, so the enum's members must fit in an int.
		int val = (int)(IConvertible)composite;
		int exVal = (int)(IConvertible)exclude;

		List<T> result = new List<T> ();

		foreach (T v in Enum.GetValues(typeof(T))) {
			int current = (int) (IConvertible) v;
			// A member is kept when all its bits are set in composite but not all lie in exclude;
			// with composite 0b0110 and exclude 0b0010, 0b0100 is kept and 0b0010 dropped, while a
			// zero member such as None never passes because 0 & exVal equals 0.
			if ((current & exVal) != current && (current & val) == current)
				result.Add (v);
		}

		return result;
	}
}
