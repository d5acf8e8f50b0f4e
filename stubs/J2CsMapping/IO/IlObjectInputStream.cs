// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.J2CsMapping.IO
{
	/// <summary>
	/// Reads back what IlObjectOutputStream wrote, in the manner of Java's ObjectInputStream:
	/// objects are created without running a constructor and filled class by class; a class that
	/// declares <c>ReadObject(IlObjectInputStream)</c> reads its own part, calling
	/// DefaultReadObject for its fields. A <c>ReadResolve()</c> method replaces the object read.
	/// Deserialization callbacks run once the outermost ReadObject is done.
	/// </summary>
	public class IlObjectInputStream
	{
		private readonly BinaryReader reader;
		private readonly List<object> handles = new List<object>();
		private readonly List<string> typeNames = new List<string>();
		private readonly List<IDeserializationCallback> callbacks = new List<IDeserializationCallback>();
		private int depth;
		private object current;
		private Type currentLevel;

		public IlObjectInputStream(Stream stream)
		{
			reader = new BinaryReader(stream, Encoding.UTF8);
		}

		public object ReadObject()
		{
			depth++;
			try
			{
				return ReadValue();
			}
			finally
			{
				if (--depth == 0)
				{
					for (int i = callbacks.Count - 1; i >= 0; i--)
						callbacks[i].OnDeserialization(null);
					callbacks.Clear();
				}
			}
		}

		/// <summary>Reads a boolean written with WriteObject.</summary>
		public bool ReadBoolean()
		{
			return (bool)ReadObject();
		}

		/// <summary>
		/// Reads the fields of the class whose ReadObject is running.
		/// </summary>
		public void DefaultReadObject()
		{
			if (current == null)
				throw new InvalidOperationException("DefaultReadObject called outside ReadObject");
			foreach (FieldInfo field in IlObjectOutputStream.SerializedFields(currentLevel))
				field.SetValue(current, ReadObject());
		}

		public void Close()
		{
			reader.Close();
		}

		private object ReadValue()
		{
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case IlObjectOutputStream.NULL:
					return null;
				case IlObjectOutputStream.HANDLE:
					return handles[reader.ReadInt32()];
				case IlObjectOutputStream.STRING:
					return Register(reader.ReadString());
				case IlObjectOutputStream.PRIMITIVE:
					return ReadPrimitive();
				case IlObjectOutputStream.ENUM:
					return Enum.ToObject(ReadType(), reader.ReadInt64());
				case IlObjectOutputStream.TYPE:
					return Register(ReadType());
				case IlObjectOutputStream.ARRAY:
					return ReadArray();
				case IlObjectOutputStream.SERIALIZABLE:
					return ReadSerializable();
				case IlObjectOutputStream.OBJECT:
					return ReadLevels();
			}
			throw new SerializationException("Bad object stream: tag " + tag);
		}

		private object Register(object obj)
		{
			handles.Add(obj);
			return obj;
		}

		private Type ReadType()
		{
			int index = reader.ReadInt32();
			string name;
			if (index >= 0)
				name = typeNames[index];
			else
			{
				name = reader.ReadString();
				typeNames.Add(name);
			}
			Type type = Type.GetType(name, false);
			if (type == null)
			{
				int comma = name.IndexOf(", ", StringComparison.Ordinal);
				while (comma >= 0 && name.IndexOf(']', comma) >= 0)
					comma = name.IndexOf(", ", comma + 1, StringComparison.Ordinal);
				type = Helper.GetNativeType(comma < 0 ? name : name.Substring(0, comma));
			}
			return type;
		}

		private object ReadPrimitive()
		{
			switch ((TypeCode)reader.ReadByte())
			{
				case TypeCode.Boolean: return reader.ReadBoolean();
				case TypeCode.Char: return (char)reader.ReadUInt16();
				case TypeCode.SByte: return reader.ReadSByte();
				case TypeCode.Byte: return reader.ReadByte();
				case TypeCode.Int16: return reader.ReadInt16();
				case TypeCode.UInt16: return reader.ReadUInt16();
				case TypeCode.Int32: return reader.ReadInt32();
				case TypeCode.UInt32: return reader.ReadUInt32();
				case TypeCode.Int64: return reader.ReadInt64();
				case TypeCode.UInt64: return reader.ReadUInt64();
				case TypeCode.Single: return reader.ReadSingle();
				default: return reader.ReadDouble();
			}
		}

		private object ReadArray()
		{
			Type elementType = ReadType();
			int[] lengths = new int[reader.ReadInt32()];
			for (int d = 0; d < lengths.Length; d++)
				lengths[d] = reader.ReadInt32();
			Array array = lengths.Length == 1 ? Array.CreateInstance(elementType, lengths[0]) : Array.CreateInstance(elementType, lengths);
			Register(array);
			int[] index = new int[lengths.Length];
			for (int n = 0; n < array.Length; n++)
			{
				array.SetValue(ReadObject(), index);
				for (int d = lengths.Length - 1; d >= 0 && ++index[d] == lengths[d]; d--)
					if (d > 0)
						index[d] = 0;
			}
			return array;
		}

		private object ReadSerializable()
		{
			Type type = ReadType();
			object obj = FormatterServices.GetUninitializedObject(type);
			int handle = handles.Count;
			Register(obj);
			SerializationInfo info = new SerializationInfo(type, new FormatterConverter());
			for (int count = reader.ReadInt32(); count > 0; count--)
			{
				string name = reader.ReadString();
				info.AddValue(name, ReadObject());
			}
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new Type[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
			IlObjectOutputStream.Call(constructor, obj, new object[] { info, IlObjectOutputStream.Context });
			if (obj is IDeserializationCallback)
				callbacks.Add((IDeserializationCallback)obj);
			if (obj is IObjectReference)
				handles[handle] = obj = ((IObjectReference)obj).GetRealObject(IlObjectOutputStream.Context);
			return obj;
		}

		private object ReadLevels()
		{
			Type type = ReadType();
			object obj = FormatterServices.GetUninitializedObject(type);
			int handle = handles.Count;
			if (!type.IsValueType)
				Register(obj);
			object savedObject = current;
			Type savedLevel = currentLevel;
			try
			{
				foreach (Type level in IlObjectOutputStream.Levels(type))
				{
					current = obj;
					currentLevel = level;
					MethodInfo hook = level.GetMethod("ReadObject", IlObjectOutputStream.LEVEL, null, new Type[] { typeof(IlObjectInputStream) }, null);
					if (hook != null)
						IlObjectOutputStream.Call(hook, obj, new object[] { this });
					else
						DefaultReadObject();
				}
			}
			finally
			{
				current = savedObject;
				currentLevel = savedLevel;
			}
			if (obj is IDeserializationCallback)
				callbacks.Add((IDeserializationCallback)obj);
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo resolve = t.GetMethod("ReadResolve", IlObjectOutputStream.LEVEL, null, Type.EmptyTypes, null);
				if (resolve != null)
				{
					obj = IlObjectOutputStream.Call(resolve, obj, null);
					if (!type.IsValueType)
						handles[handle] = obj;
					break;
				}
			}
			return obj;
		}
	}
}
