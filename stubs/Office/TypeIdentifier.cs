// Stand-in for the Office core object model (Microsoft.Office.Core): build support, not an Office type.
// The first commit's declarations in 002_SWIFT/src/Microsoft/Office/Core carry [TypeIdentifier], which
// marks a type as an embedded (NoPIA) copy of an interop type; C# compilers hide such types from the
// assemblies that reference this one, so SWIFT could not name DocumentProperties, DocumentProperty,
// _CommandBars or MsoDocProperties. Here those declarations are the real definitions, not copies:
// this internal attribute of the same name (its constructor signature differs from the runtime's)
// is the one they bind to in this assembly, and it carries no NoPIA meaning. The first-commit files
// stay as they are.
namespace System.Runtime.InteropServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute(params string[] scopeAndIdentifier) { }
    }
}
