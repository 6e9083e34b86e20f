/*
 * Lets an await expression take any implementer, since GetAwaiter hands back a TaskAwaiter of T.
 */
using System.Runtime.CompilerServices;

public interface IAwaitable<T>
{
    TaskAwaiter<T> GetAwaiter();
}
