// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): a list of downlink
// users, holding the users added to it in order.
namespace Agilent.Vsa.LTE
{
    using System.Collections.Generic;

    /// <summary>
    /// The downlink users of one list of the demodulator.
    /// </summary>
    public class LteDownlinkUsers : List<_LteDownlinkUser>
    {
        /// <summary>
        /// Adds a user with default settings at the end and returns it.
        /// </summary>
        public _LteDownlinkUser NewUser()
        {
            _LteDownlinkUser user = new _LteDownlinkUser();
            Add(user);
            return user;
        }
    }
}
