using System;
using System.Runtime.Serialization;

/// <summary>
/// Lets the save file's reader make only what a save holds: the BeetleData record and the arrays
/// of ints and floats in its fields. Any other type that the file names is refused.
/// </summary>
internal class BeetleDataBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		if (typeName == typeof(BeetleData).FullName)
		{
			return typeof(BeetleData);
		}
		string elementName = typeName.TrimEnd('[', ']');
		if (elementName == "System.Int32" || elementName == "System.Single")
		{
			// A null answer would hand the name on to the formatter's own look-up.
			Type arrayType = Type.GetType(typeName);
			if (arrayType != null)
			{
				return arrayType;
			}
		}
		throw new SerializationException("A save file may not hold " + typeName);
	}
}
