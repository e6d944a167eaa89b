using System.Runtime.CompilerServices;

// The mail store's tests call its internal DataAccess methods.
[assembly: InternalsVisibleTo("EmailModule.Tests")]
