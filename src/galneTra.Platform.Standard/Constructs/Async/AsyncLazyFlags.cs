/*
 * Combinable options for asynchronous lazy values. Each named value has its own bit, so values can
 * be OR-ed together.
 */
namespace galneTra.Platform.Standard.Constructs.Async;

[Flags]
public enum
  AsyncLazyFlags
{
  None                  = 0,
  ExecuteOnCallingThread = 1,
  RetryOnFailure             = 1 << 1
}
