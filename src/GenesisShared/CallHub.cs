/*
 * Keeps one shared registry of live calls. Calls enter through two AddCall overloads: one for a
 * call placed from a number or contact, and one for a call reported by jid, native state and call
 * id. Lookups return the first match in list order. Nothing here drops calls by itself, so each
 * added call stays until RemoveCall is given it.
 */
using System;
using System.Collections.Generic;

namespace GenesisShared
{
    /// <summary>
    /// Process-wide list of live calls, kept in the order they were added. The list is locked
    /// while it is read or changed, since the voice library's thread and the UI thread both use it.
    /// </summary>
    public class CallHub
    {
        /// <summary>
        /// Created once, when the class is first used, and exposed through Instance; the private
        /// constructor keeps other code from making more copies.
        /// </summary>
        private static readonly CallHub _instance = new CallHub();

        private List<C3CallState> _CurrentCalls = new List<C3CallState>();

        private CallHub() { }

        public string LastDialedNumber { get; set; }


        public C3CallState AddCall(string phoneNumber, string displayNumber, GenesisAndroid.C3Contact contact,bool isA2A, string blob)
        {
            C3CallState newCall = new C3CallState (phoneNumber, displayNumber, contact, isA2A, blob);
            lock (this._CurrentCalls)
                this._CurrentCalls.Add (newCall);
            return newCall;
        }

        /// <summary>
        /// adds a call for the remote jid and returns C3CallState
        /// </summary>
        /// <returns>The call.</returns>
        /// <param name="remoteJid">Remote jid.</param>
        public C3CallState AddCall(
                                   string remoteJid,
                                   int nativeState,
                                   uint nativeCallId
                                   )
        {
            C3CallState call = new C3CallState (remoteJid, nativeState, nativeCallId);
            lock (this._CurrentCalls)
                this._CurrentCalls.Add (call); // not sure this makes sense as the 'default' case
            return call;
        }

        /// <summary>
        /// A leading "+" or "011" is stripped, then a call matches if its number equals the rest or
        /// ends with it. For example, "+15551234567" becomes "15551234567", which matches a call
        /// stored as "+15551234567". A shorter input matches any number ending with it, and the
        /// first match in list order wins.
        /// </summary>
        public C3CallState GetCall(string phoneNumber)
        {
            if (string.IsNullOrEmpty (phoneNumber)) {
                return null;
            }

            if (phoneNumber.StartsWith ("+")) {
                phoneNumber = phoneNumber.Substring (1);
            } else if (phoneNumber.StartsWith ("011")) {
                phoneNumber = phoneNumber.Substring (3);
            }

            lock (this._CurrentCalls)
            foreach (C3CallState cs in this._CurrentCalls) {
                if (cs.PhoneNumber == phoneNumber || (cs.PhoneNumber != null && cs.PhoneNumber.EndsWith (phoneNumber))) {
                    return cs;
                }
            }

            return null;
        }

        /// <summary>
        /// An empty jid searches by NativeCallId; otherwise only RemoteJid is compared and callId
        /// is ignored.
        /// </summary>
        public C3CallState GetCall(string remoteJid, uint callId)
        {
            if (string.IsNullOrEmpty (remoteJid)) {
                lock (this._CurrentCalls)
                foreach (C3CallState call in this._CurrentCalls) {
                    if (call.NativeCallId == callId) {
                        return call;
                    }
                }
            } else {
                lock (this._CurrentCalls)
                foreach (C3CallState call in this._CurrentCalls) {
                    if (call.RemoteJid == remoteJid) {
                        return call;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the most recently added call, or null when the list is empty.
        /// </summary>
        public C3CallState GetLatestCall()
        {
            lock (this._CurrentCalls)
                return this._CurrentCalls.Count <= 0 ? null : this._CurrentCalls [this._CurrentCalls.Count - 1];
        }

        /// <summary>
        /// Removes the first entry equal to the given call; a call that is not in the list leaves
        /// the list unchanged.
        /// </summary>
        public void RemoveCall(C3CallState call)
        {
            lock (this._CurrentCalls)
                this._CurrentCalls.Remove (call);
        }

        public static CallHub Instance 
        {
            get 
            {
                return _instance; 
            }
        }
    }
}
