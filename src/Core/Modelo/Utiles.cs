using System.Reflection;

namespace Core.Modelo
{
    public static class Utiles
    {
        private static readonly MethodInfo copiaSuperficial = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Copia campo a campo del objeto, del mismo tipo que él; las listas y objetos a los que
        /// apunta se comparten con el original.
        /// </summary>
        public static object Clonar(object objeto)
        {
            return copiaSuperficial.Invoke(objeto, null);
        }
    }
}
