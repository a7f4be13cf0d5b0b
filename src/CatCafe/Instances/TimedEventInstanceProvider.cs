/*
 * Serializable list of TimedEventInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class TimedEventInstanceProvider : ItemInstanceProvider<TimedEventInstance>
    {
        public TimedEventInstanceProvider()
        {
            
        }
    }
}
