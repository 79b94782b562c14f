// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): a list of uplink
// users, holding the users added to it in order.
namespace Agilent.Vsa.LTE
{
    using System.Collections.Generic;

    /// <summary>
    /// The uplink users of one list of the demodulator.
    /// </summary>
    public class LteUplinkUsers : List<_LteUplinkUser>
    {
        /// <summary>
        /// Adds a user with default settings at the end and returns it.
        /// </summary>
        public _LteUplinkUser NewUser()
        {
            _LteUplinkUser user = new _LteUplinkUser();
            Add(user);
            return user;
        }
    }
}
