// Replacement for the DynamicCSharp library: compiles through Microsoft.CodeAnalysis.CSharp against the
// loaded assemblies and loads the first type; a missing file or compile errors throw.
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace DynamicCSharp;

public class ScriptDomain
{
    public static ScriptDomain CreateDomain(string domainName, bool initCompiler) => new();

    public ScriptType CompileAndLoadScriptFile(string path)
    {
        var compilation = CSharpCompilation.Create(Path.GetRandomFileName(), new[] { CSharpSyntaxTree.ParseText(File.ReadAllText(path)) },
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location != "").Select(a => MetadataReference.CreateFromFile(a.Location)),
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
        var stream = new MemoryStream();
        var result = compilation.Emit(stream);
        if (!result.Success)
        {
            throw new InvalidOperationException($"Cannot compile {path}:\n{string.Join("\n", result.Diagnostics)}");
        }
        return new ScriptType(Assembly.Load(stream.ToArray()).GetExportedTypes()[0]);
    }
}

public class ScriptType(Type type)
{
    public override string ToString() => type.FullName;
}
