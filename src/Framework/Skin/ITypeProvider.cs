/*
 * Returns a set of types for a given type, passed as an argument or as a generic parameter.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public interface ITypeProvider
	{
		IEnumerable<Type> GetTypes(Type type);

		IEnumerable<Type> GetTypes<TType>();
	}
}
