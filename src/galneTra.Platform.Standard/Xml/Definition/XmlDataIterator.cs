/*
 * Declares an XML deserializer that reports errors through an event, and an async element reader
 * that yields string pairs for attributes and must be disposed with await using.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace galneTra.Platform.Standard.Xml.Definition
{
  public interface IXmlSerializer<out T>
  {
    event EventHandler<Exception> OnError;
    public T Deserialize(string xml);
  }

  public interface IXmlReaderIterator<out TElement> : IAsyncDisposable
  {
    IAsyncEnumerable<(string, string)> GetAttributes(CancellationToken token);

    /// <summary>
    /// Because this follows the GetAsyncEnumerator pattern, await foreach can iterate the reader
    /// directly, with the token defaulting when none is passed.
    /// </summary>
    IAsyncEnumerator<TElement> GetAsyncEnumerator(CancellationToken token = default);
  }
}
