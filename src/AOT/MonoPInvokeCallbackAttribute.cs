/* class needed, that may be used by generated code, by iOS AOT compiler **/

using System;

namespace AOT
{
	/// <summary>
	/// Mono matches this attribute by name, so the namespace and class name must stay; the type
	/// argument is not stored.
	/// </summary>
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute (Type type) {}
	}
}
