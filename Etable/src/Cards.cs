// using Cards; (DgvGJ.OpenAndReceive.cs, Print_GJCard.cs, RowCompute.cs): no type of it is used.
namespace Cards
{
}
