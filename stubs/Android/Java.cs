// Stand-in for the Android API (not drawn): Java interop base classes (Java.Lang, Java.IO,
// Java.Interop, Java.Util) as plain .NET classes.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every bound Java type. Also boxes primitives (implicit conversions as in Xamarin).</summary>
    public class Object : IJavaObject, Java.Interop.IJavaPeerable
    {
        private readonly object _value;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        internal Object(object value)
        {
            _value = value;
        }

        public IntPtr Handle { get; }

        public Class Class => Class.FromType(GetType());

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing here, unlike Xamarin, where disposing a bound object releases its JNI
        /// reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString() => _value != null ? Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();

        public override bool Equals(object obj) => _value != null && obj is Object other ? Equals(_value, other._value) : base.Equals(obj);

        public override int GetHashCode() => _value?.GetHashCode() ?? base.GetHashCode();

        internal object Value => _value;

        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(float value) => new Object(value);
        public static implicit operator Object(double value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(string value) => value == null ? null : new Object(value);

        public static explicit operator int(Object value) => Convert.ToInt32(value._value);
        public static explicit operator long(Object value) => Convert.ToInt64(value._value);
        public static explicit operator float(Object value) => Convert.ToSingle(value._value);
        public static explicit operator double(Object value) => Convert.ToDouble(value._value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value._value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    public class Integer : Object
    {
        public Integer(int value) : base(value)
        {
        }

        public int IntValue() => (int)Value;
    }

    public interface ICharSequence : IJavaObject
    {
    }

    internal class CharSequence : Object, ICharSequence, Android.Text.ISpanned
    {
        public CharSequence(string text) : base(text ?? string.Empty)
        {
        }
    }

    public class NumberFormatException : FormatException
    {
        public NumberFormatException(string message) : base(message)
        {
        }
    }

    public class NoSuchFieldException : System.Exception
    {
        public NoSuchFieldException(string message) : base(message)
        {
        }
    }

    public class NoSuchMethodException : System.Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }

    /// <summary>java.lang.Class over a .NET type; members are found by name, ignoring case.</summary>
    public sealed class Class : Object
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;

        private Class(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type);

        public Reflect.Field GetDeclaredField(string name)
        {
            // Walks up through base types and matches names ignoring case, unlike Java's
            // getDeclaredField, which looks only at fields the class itself declares and matches
            // names exactly.
            for (var type = Type; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, All | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return new Reflect.Field(field);
                }
            }

            throw new NoSuchFieldException(name);
        }

        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            for (var type = Type; type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    // Matches on name, ignoring case, and on parameter count only, returning the
                    // first hit; Java's getMethod finds only public methods and matches the exact
                    // name and parameter types, so overloads of equal arity can resolve
                    // differently here.
                    if (string.Equals(method.Name, name, StringComparison.OrdinalIgnoreCase)
                        && method.GetParameters().Length == (parameterTypes?.Length ?? 0))
                    {
                        return new Reflect.Method(method);
                    }
                }
            }

            throw new NoSuchMethodException(name);
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Java.Lang.Object
    {
        private readonly FieldInfo _field;

        internal Field(FieldInfo field)
        {
            _field = field;
        }

        /// <summary>
        /// Accessible is only stored; Get reads private fields whether or not it is set, where Java
        /// throws IllegalAccessException on an inaccessible field.
        /// </summary>
        public bool Accessible { get; set; }

        public Java.Lang.Object Get(Java.Lang.Object obj) => Wrap(_field.GetValue(obj));

        internal static Java.Lang.Object Wrap(object value) => value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.Object(value));
    }

    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo _method;

        internal Method(MethodInfo method)
        {
            _method = method;
        }

        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            return Field.Wrap(_method.Invoke(obj, args ?? Array.Empty<object>()));
        }
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }

    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}

namespace Java.Util
{
    /// <summary>Only named by a using directive.</summary>
    public sealed class Locale : Java.Lang.Object
    {
    }
}

namespace Java.IO
{
    /// <summary>java.io.File over the host file system.</summary>
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            AbsolutePath = System.IO.Path.GetFullPath(pathname);
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child))
        {
        }

        public string AbsolutePath { get; }

        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool IsDirectory => System.IO.Directory.Exists(AbsolutePath);

        public bool IsFile => System.IO.File.Exists(AbsolutePath);

        public bool Exists() => IsDirectory || IsFile;

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }

            System.IO.Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }

            System.IO.File.WriteAllBytes(AbsolutePath, Array.Empty<byte>());
            return true;
        }

        public bool Delete()
        {
            if (IsFile)
            {
                System.IO.File.Delete(AbsolutePath);
                return true;
            }

            if (IsDirectory && System.IO.Directory.GetFileSystemEntries(AbsolutePath).Length == 0)
            {
                System.IO.Directory.Delete(AbsolutePath);
                return true;
            }

            return false;
        }

        public override string ToString() => AbsolutePath;
    }

    public class FileInputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        public FileInputStream(string name)
        {
            _stream = System.IO.File.OpenRead(name);
        }

        /// <summary>Reads into the buffer; -1 at the end of the stream (Java semantics).</summary>
        public int Read(byte[] buffer)
        {
            var n = _stream.Read(buffer, 0, buffer.Length);
            // An empty buffer also gives -1 here, whereas Java's read returns 0 when the buffer
            // length is 0.
            return n == 0 ? -1 : n;
        }

        public void Close() => _stream.Dispose();
    }

    public class FileOutputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        public FileOutputStream(string name)
        {
            _stream = System.IO.File.Create(name);
        }

        public void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);

        public void Close() => _stream.Dispose();
    }
}
