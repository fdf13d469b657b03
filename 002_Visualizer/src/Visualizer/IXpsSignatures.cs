using System;
using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для документа, помимо того, что может в нем работать, он может и работать с подписями
    /// </summary>
    [Guid("F8D2E66E-1969-4B2F-A63E-D9F473A34DB4")]
    public interface IXpsSignatures : IHYCrossPlatformInterface
    {
        /// <summary>
        /// Open must come before any other member, and Close ends the session.
        /// </summary>
        void Open(string fileName, bool isReadonly);

        void Close();

        /// <summary>
        /// Метод для удаления подписей и определений.
        /// </summary>
        void RemoveSignaturesAndDefinitions();

        /// <summary>
        /// signBy is the date by which the signature should be made.
        /// </summary>
        void AddDefinition(string login, string fio, string role, DateTime signBy);

        /// <summary>
        /// Signs on behalf of the given login.
        /// </summary>
        void SignAs(string login);

        /// <summary>
        /// Метод для получения количества подписей в файле
        /// </summary>
        int GetSignatureCount();

        /// <summary>
        /// Метод для получения подписи
        /// </summary>
        ISignature GetSignature(int index);
    }
}
