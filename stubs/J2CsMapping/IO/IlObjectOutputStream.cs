// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Text;

namespace ILOG.J2CsMapping.IO
{
	/// <summary>
	/// Writes an object graph in the manner of Java's ObjectOutputStream: each object once (later
	/// references are handles), class by class from the base class down. A class that declares
	/// <c>WriteObject(IlObjectOutputStream)</c> writes its own part, calling DefaultWriteObject for
	/// its fields; other classes have their instance fields written, except [NonSerialized] ones
	/// and delegates. Types with a serialization constructor (the .NET collections, reflection
	/// objects) are written through ISerializable. IlObjectInputStream reads the graph back.
	/// </summary>
	public class IlObjectOutputStream
	{
		internal const byte NULL = 0, HANDLE = 1, STRING = 2, PRIMITIVE = 3, ENUM = 4, TYPE = 5, ARRAY = 6, SERIALIZABLE = 7, OBJECT = 8;
		internal const BindingFlags LEVEL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly StreamingContext Context = new StreamingContext(StreamingContextStates.All);

		private readonly BinaryWriter writer;
		private readonly Dictionary<object, int> handles = new Dictionary<object, int>(IdentityComparer.Instance);
		private readonly Dictionary<string, int> typeNames = new Dictionary<string, int>();
		private object current;
		private Type currentLevel;

		public IlObjectOutputStream(Stream stream)
		{
			writer = new BinaryWriter(stream, Encoding.UTF8);
		}

		public void WriteObject(object obj)
		{
			if (obj == null)
			{
				writer.Write(NULL);
				return;
			}
			Type type = obj.GetType();
			int handle;
			if (!type.IsValueType && handles.TryGetValue(obj, out handle))
			{
				writer.Write(HANDLE);
				writer.Write(handle);
				return;
			}
			if (obj is string)
			{
				handles.Add(obj, handles.Count);
				writer.Write(STRING);
				writer.Write((string)obj);
			}
			else if (type.IsEnum)
			{
				writer.Write(ENUM);
				WriteTypeName(type.AssemblyQualifiedName);
				writer.Write(Convert.ToInt64(obj));
			}
			else if (type.IsPrimitive)
			{
				writer.Write(PRIMITIVE);
				WritePrimitive(obj);
			}
			else if (obj is Type)
			{
				handles.Add(obj, handles.Count);
				writer.Write(TYPE);
				WriteTypeName(((Type)obj).AssemblyQualifiedName);
			}
			else if (obj is Delegate)
				writer.Write(NULL);
			else if (type.IsArray)
				WriteArray((Array)obj);
			else if (obj is ISerializable && HasSerializationConstructor(type))
				WriteSerializable((ISerializable)obj);
			else
				WriteLevels(obj, type);
		}

		/// <summary>
		/// Writes the fields of the class whose WriteObject is running.
		/// </summary>
		public void DefaultWriteObject()
		{
			if (current == null)
				throw new InvalidOperationException("DefaultWriteObject called outside WriteObject");
			foreach (FieldInfo field in SerializedFields(currentLevel))
				WriteObject(field.GetValue(current));
		}

		public void Flush()
		{
			writer.Flush();
		}

		public void Close()
		{
			writer.Close();
		}

		private void WriteTypeName(string name)
		{
			int index;
			if (typeNames.TryGetValue(name, out index))
				writer.Write(index);
			else
			{
				typeNames.Add(name, typeNames.Count);
				writer.Write(-1);
				writer.Write(name);
			}
		}

		private void WritePrimitive(object value)
		{
			TypeCode code = Type.GetTypeCode(value.GetType());
			if (value is IntPtr || value is UIntPtr)
				throw new SerializationException("Pointers cannot be serialized");
			writer.Write((byte)code);
			switch (code)
			{
				case TypeCode.Boolean: writer.Write((bool)value); break;
				case TypeCode.Char: writer.Write((ushort)(char)value); break;
				case TypeCode.SByte: writer.Write((sbyte)value); break;
				case TypeCode.Byte: writer.Write((byte)value); break;
				case TypeCode.Int16: writer.Write((short)value); break;
				case TypeCode.UInt16: writer.Write((ushort)value); break;
				case TypeCode.Int32: writer.Write((int)value); break;
				case TypeCode.UInt32: writer.Write((uint)value); break;
				case TypeCode.Int64: writer.Write((long)value); break;
				case TypeCode.UInt64: writer.Write((ulong)value); break;
				case TypeCode.Single: writer.Write((float)value); break;
				default: writer.Write((double)value); break;
			}
		}

		private void WriteArray(Array array)
		{
			handles.Add(array, handles.Count);
			writer.Write(ARRAY);
			WriteTypeName(array.GetType().GetElementType().AssemblyQualifiedName);
			writer.Write(array.Rank);
			for (int d = 0; d < array.Rank; d++)
				writer.Write(array.GetLength(d));
			foreach (object element in array)
				WriteObject(element);
		}

		private void WriteSerializable(ISerializable obj)
		{
			handles.Add(obj, handles.Count);
			SerializationInfo info = new SerializationInfo(obj.GetType(), new FormatterConverter());
			obj.GetObjectData(info, Context);
			writer.Write(SERIALIZABLE);
			WriteTypeName(info.FullTypeName + ", " + info.AssemblyName);
			writer.Write(info.MemberCount);
			foreach (SerializationEntry entry in info)
			{
				writer.Write(entry.Name);
				WriteObject(entry.Value);
			}
		}

		private void WriteLevels(object obj, Type type)
		{
			if (!type.IsValueType)
				handles.Add(obj, handles.Count);
			writer.Write(OBJECT);
			WriteTypeName(type.AssemblyQualifiedName);
			object savedObject = current;
			Type savedLevel = currentLevel;
			try
			{
				foreach (Type level in Levels(type))
				{
					current = obj;
					currentLevel = level;
					MethodInfo hook = level.GetMethod("WriteObject", LEVEL, null, new Type[] { typeof(IlObjectOutputStream) }, null);
					if (hook != null)
						Call(hook, obj, new object[] { this });
					else
						DefaultWriteObject();
				}
			}
			finally
			{
				current = savedObject;
				currentLevel = savedLevel;
			}
		}

		internal static bool HasSerializationConstructor(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new Type[] { typeof(SerializationInfo), typeof(StreamingContext) }, null) != null;
		}

		/// <summary>The classes of a type from the first below object down to the type itself.</summary>
		internal static List<Type> Levels(Type type)
		{
			List<Type> levels = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				levels.Insert(0, t);
			return levels;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type level)
		{
			foreach (FieldInfo field in level.GetFields(LEVEL))
				if (!field.IsNotSerialized && !field.IsLiteral)
					yield return field;
		}

		internal static object Call(MethodBase method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private sealed class IdentityComparer : IEqualityComparer<object>
		{
			internal static readonly IdentityComparer Instance = new IdentityComparer();

			public new bool Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
