/*
 * Fills the non-public static fields of a delegate type with delegates that construct objects
 * through one chosen constructor. BindConstructorDelegateFields resolves a type token and a
 * constructor token against the module held in the static field. For each such field it emits a
 * dynamic method that forwards its arguments to the constructor with newobj, then stores a
 * delegate to it in the field. Resolution failures reach the caller, but a failure on one field is
 * ignored and the loop goes on.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace App.Midi
{
    internal class ConstructorDelegateBinder
    {
        /// <summary>
        /// Tokens passed to the bind method are resolved only against this handle, the first module
        /// of the executing assembly, so they must be tokens from that module.
        /// </summary>
        private static readonly ModuleHandle moduleHandle;
        static ConstructorDelegateBinder() {
            if (typeof(MulticastDelegate) != null) {
                    moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }
        public ConstructorDelegateBinder() {
        }
        public static void BindConstructorDelegateFields(int typeToken, int constructorToken, int declaringTypeToken) {
            Type delegateType;
            ConstructorInfo constructor;
            try {
                delegateType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(typeToken));
                // A declaringTypeToken of 16777215 resolves the constructor with no declaring-type
                // context; any other value passes that type's handle, which GetMethodFromHandle
                // needs for members of generic types.
                if (declaringTypeToken == 16777215) {
                    
                        constructor = (ConstructorInfo)MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(constructorToken));
                } else {
                        constructor = (ConstructorInfo)MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(constructorToken), moduleHandle.ResolveTypeHandle(declaringTypeToken));
                }
            }
            catch (Exception) {
                throw;
            }
            foreach (FieldInfo field in delegateType.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField)) {
                try {
                        var parameters = constructor.GetParameters();
                        var argCount = parameters.Length;
                        var argTypes = new Type[argCount];
                        for (int i = 0; i < argCount; i++) {
                                argTypes[i] = parameters[i].ParameterType;
                        }
                        // The dynamic method takes the constructor's parameter types and returns
                        // its declaring type; owning it by delegateType with skipVisibility true
                        // lets it reach non-public constructors.
                        var dynamicMethod = new DynamicMethod(string.Empty, constructor.DeclaringType, argTypes, delegateType, true);
                        var il = dynamicMethod.GetILGenerator();
                        // Arguments are pushed in order: short forms for the first four, then
                        // Ldarg_S, so six parameters emit Ldarg_0 to Ldarg_3, then Ldarg_S 4 and
                        // Ldarg_S 5.
                        if (argCount > 0) {
                                il.Emit(OpCodes.Ldarg_0);
                        }
                        if (argCount > 1) {
                                il.Emit(OpCodes.Ldarg_1);
                        }
                        if (argCount > 2) {
                                il.Emit(OpCodes.Ldarg_2);
                        }
                        if (argCount > 3) {
                                il.Emit(OpCodes.Ldarg_3);
                        }
                        if (argCount > 4) {
                                for (int argIndex = 4; argIndex < argCount; argIndex++) {
                                        il.Emit(OpCodes.Ldarg_S, (byte)argIndex);
                                }
                        }
                        il.Emit(OpCodes.Newobj, constructor);
                        il.Emit(OpCodes.Ret);
                        var proxy = dynamicMethod.CreateDelegate(delegateType);
                        // The field is static, so the target is null; if this or any earlier step
                        // throws, the field keeps its old value.
                        field.SetValue(null, proxy);
                }
                catch (Exception) {
                }
            }
        }
    }
}
