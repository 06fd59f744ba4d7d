/*
 * Holds one observable flag that says whether play is in dojo mode; Initialize creates it as false
 * and SetDojo overwrites it.
 */
using UnityEngine;
using Bombe;

public class DojoSystem : Disposable, IStepSystem, ISystem {

    public Value<bool> isDojo { get; private set; }

    public void Initialize( SystemManager manager )
    {
        isDojo = new Value<bool>( false );
    }

    public void SetDojo( bool value )
    {
        // Writes through the Value wrapper's _ member, so Initialize must have created isDojo
        // first.
        isDojo._ = value;
    }

    public void Step() {

    }

    public void Dispose() {

    }

}
