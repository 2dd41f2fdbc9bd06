/*
 * Creates objects by runtime type through Activator.CreateInstance, which picks the constructor
 * that fits the given arguments; Instance is one shared instance.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public class DefaultFactory : IFactory
	{
		public static readonly DefaultFactory Instance = new DefaultFactory();

		public object CreateInstance(Type type, params object[] constructorArgs)
		{
			return Activator.CreateInstance(type, constructorArgs);
		}

		public T CreateInstance<T>(params object[] constructorArgs)
		{
			return (T)Activator.CreateInstance(typeof(T), constructorArgs);
		}
	}
}
