/*
 * Throws when a value is null, naming it by the given label or else by its type.
 */
using UnityEngine;
using System.Reflection;

public class Property {
	public static void checkNull<T>(T elem, string name = "") {
		if (name.Length == 0) {
			name =  typeof(T).Name;
		}

		if (elem == null) {
			throw new System.Exception("Missing property \""+name+"\"");
		}
	}
}
