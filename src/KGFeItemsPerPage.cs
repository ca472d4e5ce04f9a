/// <summary>
/// Items per page enum with built-in values.
/// </summary>
public enum KGFeItemsPerPage
{
	e10 = 10,	///< Ten items per page.
	e25 = 25,	///< Twenty five items per page.
    e50 = 50,   ///< Fifty items per page.
    e100 = 100, ///< Hundred items per page.
    e250 = 250, ///< Two hundred fifty items per page.
    e500 = 500  ///< Five hundred items per page.
}
