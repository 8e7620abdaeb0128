using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Platform.Models.Shared.Definition;

/// <summary>
///   Defines a contract for dummy/test data of <see cref="IFake{TFake}"/> sources.<br/>
///   Different from <see cref="Dummy"/> class or other generators,<br/>
///   - this helper or assistance API simply to generates, without any consider to process or use case cares.<br/>
///   - strongly typed and bound to a specific target model.<br/>
///   - typically built with dedicated class or static method.<br/>
///   This <see cref="IFake{TFake}"/> can help for local development, testing, or non-production environments.<br/>
///   StandBy for be Linked to <b>Bogus</b> library.
/// </summary>
public interface IFake<out TFake>
{
    /// <summary>
    ///   Generates a collection of fake or dummy <see cref="IFake{TFake}"/> sources.<br/>
    ///   This is a strongly-typed (<typeparamref name="TFake"/>)<b>and support Covariance Type</b>.
    /// </summary>
    /// <param name="count">
    ///   Total number of fake or dummy source to generate.<br/>
    ///   This is defaults one (1) if not specified
    /// </param>
    /// <param name="token">
    ///   <see cref="CancellationToken"/> for this task.<br/>
    ///   Can be null.
    /// </param>
    /// <returns>
    ///   A collection of <typeparamref name="TFake"/> containing <paramref name="count"/> fake or dummy
    /// source of <see cref="IFake{TFake}"/>.
    /// </returns>
    IEnumerable<TFake> Generates(int count = 1, CancellationToken token = default);

    /// <summary>
    ///   Generates a fake or dummy instance of <typeparamref name="TFake"/>.<br/>
    ///   This is a strongly-typed (<typeparamref name="TFake"/>)<b>and support Covariance Type</b>.
    /// </summary>
    /// <returns>
    ///   A fake or dummy instance of <see cref="IFake{TFake}"/> source.
    /// </returns>
    TFake Generate();
}
