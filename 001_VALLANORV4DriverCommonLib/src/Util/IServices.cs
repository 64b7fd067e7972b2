using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Returns a registered service by type; T must be a reference type.
    /// </summary>
    public interface IServiceLocator
    {
        T GetService<T>() where T : class;
    }

    /// <summary>
    /// Login methods return a string result; GetErrorId gives the error id from the most recent
    /// call.
    /// </summary>
    public interface IAuthenticator
    {
        string Login();
        string LoginMFPExternalServer();
        /// <summary>
        /// Takes the control list, presumably filled from GetMiddleServerSetting.
        /// </summary>
        string LoginEnhancedServer(List<EnhancedServerControl> controlList);
        List<EnhancedServerControl> GetMiddleServerSetting();
        void Logout();
        string GetErrorId();
    }

    /// <summary>
    /// Lists file paths under the given path asynchronously.
    /// </summary>
    public interface IFileEnumerator
    {
        Task<IEnumerable<string>> EnumerateFilesAsync(string path);
    }

    /// <summary>
    /// Maps resource ids to localized text; the formatted variant fills in args.
    /// </summary>
    public interface ILocalizedStringLookup
    {
        string GetString(string id);

        string GetFormattedString(string id, params object[] args);
    }

    /// <summary>
    /// Exposes OpenAPI Network commands
    /// </summary>
    public interface IOpenAPI
    {
        /// <summary>
        /// Returns OpenAPI configuration asynchronously
        /// </summary>
        /// <param name="printerIP">IP address of the Printer</param>
        /// <returns>OpenAPI configuration</returns>
        Task<OpenAPIConfiguration> GetOpenAPIConfigurationAsync(string printerIP);

        /// <summary>
        /// Returns OpenAPI configuration synchronously
        /// </summary>
        /// <param name="printerIP">IP address of the Printer</param>
        /// <returns>OpenAPI configuration</returns>
        OpenAPIConfiguration GetOpenAPIConfigurationSync(string printerIP);
    }

    /// <summary>
    /// Despite its name, Deserialize turns an object into a JSON string.
    /// </summary>
    public interface IJSONParser
    {
        /// <summary>
        ///  Parses a JSON string into object
        /// </summary>
        /// <typeparam name="T">The type to be returned</typeparam>
        /// <param name="input">Input string</param>
        /// <returns>Object of type T</returns>
        T Parse<T>(string input);

        /// <summary>
        /// Parses a JSON string into object
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>dynamic object parsed</returns>
        object Parse(string input);

        /// <summary>
        /// Serializes an object as a string
        /// </summary>
        /// <param name="o">The object to deserialize</param>
        /// <returns>Deserialized object as a string</returns>
        string Deserialize(object o);
    }
}
