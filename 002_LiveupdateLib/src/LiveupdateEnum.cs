/*
 * Walks the table that Liveupdate.Scan fills by looking up the integer keys 0 through Count−1 in
 * order. The position starts at -1, so MoveNext must be called before Current. Reading Current
 * before the first step or after the last one turns the missing key into an
 * InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LiveupdateLib
{
    public class LiveupdateEnum : IEnumerator
    {
         public LiveupdateEnum(Dictionary<int,Dictionary<string,string>> list)
        {
            _List = list;
        }

        public Dictionary<string, string> Current
        {
            get
            {
                try
                {
                    
                    return _List[_Position];
                }
                catch (KeyNotFoundException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public bool MoveNext()
        {
            _Position++;
            return (_Position < _List.Count);
        }

        public void Reset()
        {
            _Position = -1;
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        Dictionary<int, Dictionary<string, string>> _List;
        int _Position = -1;
    }
}
