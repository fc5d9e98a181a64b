/*
 * Declares the callback signature for handlers that receive a sender, a RefStatus and a RefParam.
 */
using Oracle.ManagedDataAccess.Client;
using ZenneFen;

namespace SyriLix
{
    public delegate void SelectParamEventHandler(object sender, RefStatus s, RefParam p);
}
