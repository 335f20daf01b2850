/*
 * Gathers SchemaFactory instances from plugin assemblies into a name-keyed dictionary and picks
 * one for a document. Each constructor loads assemblies and instantiates the first type named
 * SchemaFactory in each. GetSchemaFactory then asks every factory, after each new token, whether
 * it can resolve the document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
	///<summary>
	/// Хранилище схем
	///</summary>
	public class SchemaStore
	{
		#region Поля
		private readonly Dictionary<string, SchemaFactory> schemaFactories = new Dictionary<string, SchemaFactory>();
		#endregion

		#region Конструкторы
		
		///<summary>
		/// Конструктор для создания хранилища схем
		///</summary>
		///<param name="directoryPath">полный путь к директории, в которой хранятся сборки dll</param>
		///<param name="isServer">флаг, опеределяющий, как загружать сборку из файла: LoadFile - интерфейс клиента, Load - интерфейс сервера</param>
		public SchemaStore(string directoryPath, bool isServer)
		{
			// The DOM's own dll is excluded, because its abstract SchemaFactory would match the
			// name search and fail to instantiate.
			string domAssemblyName = GetType().Assembly.GetName().Name.ToLower() + ".dll";
			var di = new DirectoryInfo(directoryPath);
			foreach (var fi in di.GetFiles("*.dll").Where(fi => fi.Name.ToLower() != domAssemblyName))
			{
				try
				{
					// Non-managed files raise BadImageFormatException and are skipped. Any other
					// failure, including a duplicate factory name in Add, aborts construction.
					Assembly schemaAssembly = isServer ? serverLoadAssembly(fi) : clientLoadAssembly(fi);
					SchemaFactory schemaFactory = findSchemaFactory(schemaAssembly);
					if (schemaFactory != null)
					{
						// The factory caches the built schema, so later CreateSchemaTree calls
						// reuse it.
						if (isServer) schemaFactory.CreateSchemaTree(); //load schema from file
						schemaFactories.Add(schemaFactory.Name, schemaFactory);
					}
				}
				catch (BadImageFormatException)
				{}
				catch (Exception ex)
				{
					throw new Exception(String.Format("Ошибка во время создания SchemaFactory из сборки '{0}'", fi.FullName), ex);
				}
			}
		}

        public SchemaStore(IList assemblyNames)
        {
            foreach (AssemblyName assemblyName in assemblyNames)
            {
                try
                {
                    // Missing or non-managed assemblies are skipped; other errors are wrapped with
                    // the assembly's full name.
                    SchemaFactory schemaFactory = findSchemaFactory(Assembly.Load(assemblyName));
                    schemaFactories.Add(schemaFactory.Name, schemaFactory);
                }
                catch (FileNotFoundException)
                { }
                catch (BadImageFormatException)
                { }
                catch (Exception ex)
                {
                    throw new Exception(String.Format("Ошибка во время создания SchemaFactory из сборки '{0}'", assemblyName.FullName), ex);
                }
            }
        }

        public SchemaStore(Assembly schemaAssembly)
		{
			SchemaFactory schemaFactory = findSchemaFactory(schemaAssembly);
			schemaFactories.Add(schemaFactory.Name, schemaFactory);
		}
		#endregion

		#region Публичные методы
		public SchemaFactory GetSchemaFactory(ITokenList tokenList, Settings settings)
		{
			// CanResolve stores the token list and settings in the shared factory before testing
			// them, so concurrent lookups are serialised.
			lock (this)
			{
				// After every successful InsertNextToken, all factories are asked in enumeration
				// order and the first that accepts is returned. Once InsertNextToken returns
				// false, the lookup fails.
				while (tokenList.InsertNextToken())
				{
					SchemaFactory schemaFactory = schemaFactories.Values.FirstOrDefault(f => f.CanResolve(tokenList, settings));
					if (schemaFactory != null)
						return schemaFactory;
				}
			}
			throw new SchemaNotFoundException();
		}
		public SchemaFactory GetSchemaFactory(string name)
		{
			return schemaFactories.ContainsKey(name) ? schemaFactories[name] : null;
		}
		#endregion

		#region Приватные методы
		private static Assembly serverLoadAssembly(FileInfo fileInfo)
		{
			// Loading from a byte array closes the file once it is read; client mode loads by path
			// instead.
			using (FileStream stream = fileInfo.OpenRead())
			{
				using (var ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					return Assembly.Load(ms.ToArray());
				}
			}
		}

		private static Assembly clientLoadAssembly(FileInfo fileInfo)
		{
			return Assembly.LoadFrom(fileInfo.FullName);
		}

		private static SchemaFactory findSchemaFactory(Assembly assembly)
        {
			SchemaFactory schemaFactory;
            try
            {
                // The type is matched by simple name in any namespace, and the as cast gives null
                // for a type not derived from SchemaFactory.
                schemaFactory = assembly.GetTypes().FirstOrDefault(type => type.Name == "SchemaFactory").Return(type => Activator.CreateInstance(type) as SchemaFactory);
            }
            catch (ReflectionTypeLoadException ex)
            {
                var builder = new StringBuilder();
                foreach (Exception ex2 in ex.LoaderExceptions)
                    builder.AppendFormat("Loader exception {0}\n{1}\n{2}\n", ex2.GetType(), ex2.Message, ex2.StackTrace);
                throw new InvalidOperationException(builder.ToString(), ex);
            }
            return schemaFactory;
		}
		#endregion
	}
}
