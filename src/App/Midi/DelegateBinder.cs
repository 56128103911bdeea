/*
 * Fills the non-public static fields of a delegate type with delegates that forward to one
 * resolved method. BindStaticDelegateFields resolves a type token and a method token against the
 * module held in the static field. A static method is bound directly, with no generated code. An
 * instance method gets a dynamic method that takes the receiver as an extra first argument and
 * calls the target. Resolution failures reach the caller, while a failure on one field is ignored.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace App.Midi
{
    internal class DelegateBinder
    {
        /// <summary>
        /// The bind method resolves its tokens only in this module, the first module of the
        /// executing assembly.
        /// </summary>
        private static readonly ModuleHandle moduleHandle;
        static DelegateBinder() {
            if (typeof(MulticastDelegate) != null) {
                    moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }
        public DelegateBinder() {
        }
        public static void BindStaticDelegateFields(int typeToken, int methodToken, int declaringTypeToken) {
            Type delegateType;
            MethodInfo method;
            try {
                delegateType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(typeToken));
                // 16777215 selects resolution without a declaring-type context; any other token
                // supplies the declaring type, as generic declaring types require.
                if (declaringTypeToken == 16777215) {
                    
                        method = (MethodInfo)MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken));
                } else {
                        method = (MethodInfo)MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken), moduleHandle.ResolveTypeHandle(declaringTypeToken));
                }
            }
            catch (Exception) {
                throw;
            }
            foreach (FieldInfo field in delegateType.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField)) {
                try {
                    Delegate proxy;
                    if (method.IsStatic) {
                            // The static branch uses the field's own type, while the instance
                            // branch below creates its delegate with delegateType.
                            proxy = Delegate.CreateDelegate(field.FieldType, method);
                    } else {
                            var parameters = method.GetParameters();
                            // Slot 0 holds the receiver, so a method with two parameters gives
                            // argCount 3: the receiver, then both parameters shifted by one.
                            var argCount = parameters.Length + 1;
                            var argTypes = new Type[argCount];
                            // A value-type receiver is passed by reference so the call runs on the
                            // caller's storage, not a copy; reference receivers are typed as
                            // object.
                            if (method.DeclaringType.IsValueType) {
                                    argTypes[0] = method.DeclaringType.MakeByRefType();
                            } else {
                                    argTypes[0] = typeof(object);
                            }
                            for (int i = 1; i < argCount; i++) {
                                    argTypes[i] = parameters[i - 1].ParameterType;
                            }
                            var dynamicMethod = new DynamicMethod(string.Empty, method.ReturnType, argTypes, delegateType, true);
                            var il = dynamicMethod.GetILGenerator();
                            il.Emit(OpCodes.Ldarg_0);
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
                            // A field that is protected internal gets Callvirt, which dispatches
                            // virtually on the receiver; every other field gets Call, which
                            // invokes exactly the resolved method.
                            il.Emit(((field.IsFamilyOrAssembly ? OpCodes.Callvirt : OpCodes.Call)), method);
                            il.Emit(OpCodes.Ret);
                            proxy = dynamicMethod.CreateDelegate(delegateType);
                    }
                    // A failure at any step for this field leaves it unchanged, and the loop moves
                    // on to the next field.
                    field.SetValue(null, proxy);
                }
                catch (Exception) {
                }
            }
        }
    }
}
