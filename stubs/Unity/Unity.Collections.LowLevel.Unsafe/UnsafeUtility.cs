// Stand-in for the Unity engine's Unity.Collections.LowLevel.Unsafe.UnsafeUtility: only the members that src/ calls.
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace Unity.Collections.LowLevel.Unsafe
{
    public static unsafe class UnsafeUtility
    {
        public static void MemCpy(void* destination, void* source, long size)
        {
            Buffer.MemoryCopy(source, destination, size, size);
        }

        public static void MemClear(void* destination, long size)
        {
            System.Runtime.InteropServices.NativeMemory.Clear(destination, (nuint)size);
        }

        public static int SizeOf<T>() where T : struct
        {
            return System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
        }

        public static ref TTo As<TFrom, TTo>(ref TFrom from)
        {
            return ref System.Runtime.CompilerServices.Unsafe.As<TFrom, TTo>(ref from);
        }

        /// <summary>The byte offset of an instance field: from the start of a struct's data, or from the object reference of a class.</summary>
        public static int GetFieldOffset(FieldInfo field)
        {
            var type = field.DeclaringType;
            var method = new DynamicMethod("FieldOffset", typeof(int), new[] { typeof(object) }, typeof(UnsafeUtility).Module, true);
            var il = method.GetILGenerator();
            if (type.IsValueType)
            {
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Unbox, type);
                il.Emit(OpCodes.Ldflda, field);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Unbox, type);
                il.Emit(OpCodes.Sub);
            }
            else
            {
                var local = il.DeclareLocal(type, true);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Castclass, type);
                il.Emit(OpCodes.Stloc_0);
                il.Emit(OpCodes.Ldloc_0);
                il.Emit(OpCodes.Ldflda, field);
                il.Emit(OpCodes.Ldloc_0);
                il.Emit(OpCodes.Conv_I);
                il.Emit(OpCodes.Sub);
            }
            il.Emit(OpCodes.Conv_I4);
            il.Emit(OpCodes.Ret);
            // Unity reads the offset without making an object; this stub makes an uninitialized
            // instance of the declaring type, so an abstract or open generic declaring type throws
            // here.
            var instance = RuntimeHelpers.GetUninitializedObject(type);
            return ((Func<object, int>)method.CreateDelegate(typeof(Func<object, int>)))(instance);
        }
    }
}
