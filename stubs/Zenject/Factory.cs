// Stand-in for Zenject's Factory<...> base classes: Create builds through the BindFactory binding,
// injecting the product; the parameters go to the product's constructor or [Inject] members by type.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class FactoryBase
    {
        internal Binding Product;

        protected object Make(params KeyValuePair<Type, object>[] args)
        {
            return Product.Get(new List<KeyValuePair<Type, object>>(args));
        }

        protected static KeyValuePair<Type, object> Arg<T>(T value) { return new KeyValuePair<Type, object>(typeof(T), value); }
    }

    public class Factory<TValue> : FactoryBase
    {
        public virtual TValue Create() { return (TValue)Make(); }
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) { return (TValue)Make(Arg(param1), Arg(param2)); }
    }
}
