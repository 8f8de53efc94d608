using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace MinoLix.Tests.Components;

/// <summary>
/// The interop module and resources of Telvevan.Components (006) against its C# sources, read as text so that 006 need
/// not compile: every [JSImport] bound to "Telvevan.Components" must be exported by the module TelleVoStartupHostedService
/// loads (scripts/interops.js, and scripts/interops-core.js for the classes of the Core bundle), and every key the
/// Translations designer reads must be in Translations.resx.
/// </summary>
public class JsInteropExportsTests
{
	private const string MODULE_NAME = "Telvevan.Components";

	private static readonly Regex JS_IMPORT = new(@"\[\s*(?:[\w.]+\.)?JSImport(?:Attribute)?\s*\(\s*(?:functionName\s*:\s*)?(\$?""[^""]*""|[\w.]+)\s*(?:,\s*(?:moduleName\s*:\s*)?([\w.""]+))?\s*\)");
	private static readonly Regex CLASS = new(@"^[ \t]*(?:(?:public|internal|private|protected|static|partial|sealed|abstract)\s+)*class\s+(\w+)", RegexOptions.Multiline);
	private static readonly Regex NAMESPACE_CONST = new(@"\bconst\s+string\s+NAMESPACE\s*=\s*([^;]+);");
	private static readonly Regex CORE_CLASS = new(@"\[\s*\w*InteropBundleType(?:Attribute)?\s*\(\s*HexeInteropBundleType\.Core\s*\)\s*\]\s*(?:public\s+|internal\s+)?static\s+partial\s+class\s+(\w+)");

	private static string Root([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path)!, "../../.."));

	private static string Part => Path.Combine(Root(), "Telvevan.Components");

	[Fact]
	public void EveryJsImportOfTheComponents_IsExportedByTheModuleItNames()
	{
		var imports = ReadJsImports(out var coreClasses);
		Assert.Contains(imports, import => import.Name == "initializeAssemblyExports");
		Assert.Contains(imports, import => import.Name == "TreeViewInterops.ScrollToElement");

		var full = ReadModuleExports(Path.Combine(Part, "wwwroot/scripts/interops.js"));
		var core = ReadModuleExports(Path.Combine(Part, "wwwroot/scripts/interops-core.js"));
		var missing = imports
			.Where(import => !full.Contains(import.Name)
				|| ((coreClasses.Contains(import.Class) || import.Name == "initializeAssemblyExports") && !core.Contains(import.Name)))
			.Select(import => $"{import.Name} ({import.File})")
			.Distinct()
			.ToList();
		Assert.True(missing.Count == 0, "Not exported: " + string.Join(", ", missing));
	}

	[Fact]
	public void EveryKeyOfTheTranslationsDesigner_IsInTheResx()
	{
		string designer = File.ReadAllText(Path.Combine(Part, "src/Resources/Translations.Designer.cs"));
		var keys = Regex.Matches(designer, @"ResourceManager\.GetString\(""([^""]+)""").Select(match => match.Groups[1].Value).ToList();
		// The manifest name the designer's ResourceManager reads is the one the csproj gives the resx.
		Assert.Contains(@"new global::System.Resources.ResourceManager(""Telvevan.Components.Resources.Translations""", designer);

		var values = XDocument.Load(Path.Combine(Part, "src/Resources/Translations.resx")).Root!.Elements("data")
			.ToDictionary(data => (string)data.Attribute("name")!, data => (string?)data.Element("value"));
		Assert.NotEmpty(keys);
		Assert.All(keys, key => Assert.False(string.IsNullOrEmpty(values.GetValueOrDefault(key)), key));
	}

	private sealed record JsImport(string Name, string Class, string File);

	/// <summary>The [JSImport]s of the 006 files the csproj compiles, with the class whose NAMESPACE their names use.</summary>
	private static List<JsImport> ReadJsImports(out HashSet<string> coreClasses)
	{
		string csproj = File.ReadAllText(Path.Combine(Part, "Telvevan.Components.csproj"));
		var removed = Regex.Matches(csproj, @"<Compile\s+Remove=""([^""]+)""")
			.SelectMany(match => match.Groups[1].Value.Split(';'))
			.Select(pattern => new Regex("^" + Regex.Escape(pattern.Trim().Replace('\\', '/')).Replace(@"\*\*/", "(.*/)?").Replace(@"\*\*", ".*").Replace(@"\*", "[^/]*") + "$"))
			.ToList();
		var files = Directory.EnumerateFiles(Path.Combine(Part, "src"), "*.cs", SearchOption.AllDirectories)
			.Select(file => (Path: Path.GetRelativePath(Part, file).Replace('\\', '/'), Text: File.ReadAllText(file)))
			.Where(file => !removed.Any(pattern => pattern.IsMatch(file.Path)))
			.ToList();

		// A nested interop class is the last class declared before a position, leaving out its Native holder.
		static string ClassAt(string text, int position) =>
			CLASS.Matches(text[..position]).Select(match => match.Groups[1].Value).LastOrDefault(name => name != "Native") ?? "";

		var namespaces = files
			.SelectMany(file => NAMESPACE_CONST.Matches(file.Text).Select(match => (Class: ClassAt(file.Text, match.Index), Value: Evaluate(match.Groups[1].Value, null))))
			.GroupBy(entry => entry.Class)
			.ToDictionary(group => group.Key, group => group.First().Value);
		coreClasses = files.SelectMany(file => CORE_CLASS.Matches(file.Text).Select(match => match.Groups[1].Value)).ToHashSet();

		var imports = new List<JsImport>();
		foreach (var (path, text) in files)
		{
			foreach (Match match in JS_IMPORT.Matches(text))
			{
				int lineStart = text.LastIndexOf('\n', match.Index) + 1;
				string module = match.Groups[2].Value;
				// Commented-out attributes, and browser globals that name no module, bind nothing of the module.
				if (text[lineStart..match.Index].Contains("//") || module.Length == 0)
				{
					continue;
				}

				Assert.True(module.Trim('"') == MODULE_NAME || module.EndsWith("MODULE_NAME"), $"{path}: module {module}");
				string owner = ClassAt(text, match.Index);
				imports.Add(new(Evaluate(match.Groups[1].Value, namespaces.GetValueOrDefault(owner)), owner, path));
			}
		}
		return imports;
	}

	/// <summary>A C# string expression of the forms the interop files use: literals, $"{NAMESPACE}.x", nameof(X) + "y".</summary>
	private static string Evaluate(string expression, string? @namespace)
	{
		expression = expression.Trim();
		if (expression.StartsWith('$'))
		{
			return Regex.Replace(expression[2..^1], @"\{([^}]+)\}", hole => hole.Groups[1].Value == "NAMESPACE"
				? @namespace ?? throw new InvalidOperationException($"No NAMESPACE for {expression}")
				: Evaluate(hole.Groups[1].Value, @namespace));
		}

		return string.Concat(expression.Split('+').Select(part => part.Trim()).Select(part => part.StartsWith("nameof(")
			? part[7..^1].Split('.')[^1]
			: part.Trim('"')));
	}

	/// <summary>
	/// The names an ES module exports: "name" for an exported function or constant, "Object.member" for each member of
	/// an exported object literal; "export * from" adds the names of the module it names.
	/// </summary>
	private static HashSet<string> ReadModuleExports(string modulePath)
	{
		string text = File.ReadAllText(modulePath);
		var names = Regex.Matches(text, @"^export\s+(?:async\s+)?(?:function\*?|const|let|class)\s+(\w+)", RegexOptions.Multiline)
			.Select(match => match.Groups[1].Value)
			.ToHashSet();

		foreach (Match match in Regex.Matches(text, @"^export\s+const\s+(\w+)\s*=\s*\{", RegexOptions.Multiline))
		{
			names.UnionWith(ReadObjectMembers(text, match.Index + match.Length).Select(member => $"{match.Groups[1].Value}.{member}"));
		}

		foreach (Match match in Regex.Matches(text, @"^export\s*\*\s*from\s*[""']([^""']+)[""']", RegexOptions.Multiline))
		{
			names.UnionWith(ReadModuleExports(Path.Combine(Path.GetDirectoryName(modulePath)!, match.Groups[1].Value)));
		}
		return names;
	}

	/// <summary>The member names of the object literal whose body starts at <paramref name="start"/> (after its "{").</summary>
	private static IEnumerable<string> ReadObjectMembers(string text, int start)
	{
		int depth = 1;
		bool atMemberStart = true;
		for (int i = start; i < text.Length && depth > 0; i++)
		{
			char c = text[i];
			if (c is '"' or '\'' or '`')
			{
				// Strings are skipped whole (escapes included); template holes hold no member names at this depth.
				for (i++; i < text.Length && text[i] != c; i++)
				{
					if (text[i] == '\\')
					{
						i++;
					}
				}
				atMemberStart = false;
			}
			else if (c == '/' && text[i + 1] == '/')
			{
				i = text.IndexOf('\n', i);
			}
			else if (c is '{' or '(' or '[')
			{
				depth++;
				atMemberStart = false;
			}
			else if (c is '}' or ')' or ']')
			{
				depth--;
			}
			else if (c == ',' && depth == 1)
			{
				atMemberStart = true;
			}
			else if (atMemberStart && depth == 1 && (char.IsLetter(c) || c is '_' or '$'))
			{
				var member = Regex.Match(text[i..], @"^(?:async\s+)?([\w$]+)");
				yield return member.Groups[1].Value;
				i += member.Length - 1;
				atMemberStart = false;
			}
		}
	}
}
