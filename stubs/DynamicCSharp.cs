// Replacement for DynamicCSharp, the outside library that compiles C# scripts at run time. It really
// compiles, through the package Microsoft.CodeAnalysis.CSharp, against the assemblies already loaded.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace DynamicCSharp
{
    public class ScriptDomain
    {
        public static ScriptDomain CreateDomain(string domainName, bool initCompiler) => new ScriptDomain();

        /// <summary>Compiles the file and loads it; a missing file or compile errors throw.</summary>
        public ScriptType CompileAndLoadScriptFile(string path)
        {
            var tree = CSharpSyntaxTree.ParseText(File.ReadAllText(path), path: path);
            var references = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.Location != "")
                .Select(a => MetadataReference.CreateFromFile(a.Location));
            var compilation = CSharpCompilation.Create(Path.GetRandomFileName(), new[] { tree }, references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using (var stream = new MemoryStream())
            {
                var result = compilation.Emit(stream);
                if (!result.Success)
                {
                    var errors = result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error);
                    throw new InvalidOperationException("Cannot compile " + path + ":\n" + string.Join("\n", errors));
                }
                return new ScriptType(Assembly.Load(stream.ToArray()).GetExportedTypes()[0]);
            }
        }
    }

    public class ScriptType
    {
        private readonly Type type;

        public ScriptType(Type type)
        {
            this.type = type;
        }

        public override string ToString() => type.FullName;
    }
}
