using System;

namespace WELVAZA
{
    //Instead of T1, you can set a type name(like EventInfo), but you have to create it otherwise there will be an error.
    //event parameters will be added to the list(no limit for count)

    public class GameEventParameter
    {
        public Type type;
        public object value;
    }

    public class GameEventParameters<T1> {
        public static GameEventParameter[] Create(T1 parameter1) {
            GameEventParameter par1 = new GameEventParameter();
            // typeof(T1) is the declared type, not the runtime type: passing a string as object
            // records object.
            par1.type = typeof(T1);
            par1.value = parameter1;
            return new[] { par1 };
        }
    }
    public class GameEventParameters<T1, T2>
    {
        public static GameEventParameter[] Create(T1 parameter1, T2 parameter2)
        {
            GameEventParameter par1 = new GameEventParameter();
            par1.type = typeof(T1);
            par1.value = parameter1;
            GameEventParameter par2 = new GameEventParameter();
            par2.type = typeof(T2);
            par2.value = parameter2;
            return new[] { par1, par2 };
        }
    }

    
    public class GameEventParameters<T1, T2, T3>
    {
        /// <summary>
        /// Create custom number of parameter for an event(also called event passes).
        /// </summary>
        public static GameEventParameter[] Create(T1 parameter1, T2 parameter2, T3 parameter3)
        {
            GameEventParameter par1 = new GameEventParameter();
            par1.type = typeof(T1);
            par1.value = parameter1;
            GameEventParameter par2 = new GameEventParameter();
            par2.type = typeof(T2);
            par2.value = parameter2;
            GameEventParameter par3 = new GameEventParameter();
            par3.type = typeof(T3);
            par3.value = parameter3;
            return new[] { par1, par2, par3 };
        }
    }

    public class GameEventParameters<T1, T2, T3, T4>
    {
        public static GameEventParameter[] Create(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4)
        {
            GameEventParameter par1 = new GameEventParameter();
            par1.type = typeof(T1);
            par1.value = parameter1;
            GameEventParameter par2 = new GameEventParameter();
            par2.type = typeof(T2);
            par2.value = parameter2;
            GameEventParameter par3 = new GameEventParameter();
            par3.type = typeof(T3);
            par3.value = parameter3;
            GameEventParameter par4 = new GameEventParameter();
            par4.type = typeof(T4);
            par4.value = parameter4;
            return new[] { par1, par2, par3, par4 };
        }
    }
    
    //in the event structure we don't know specifically what parameter type it will be( can be vector3, int, float, even generics(T))
    //so I will generalize the type and allow 4 types of custom parameters to be set for the event.
}
