/*
 * Holds one observable focus flag that Initialize creates as true; no code in this class changes
 * it afterwards.
 */
using UnityEngine;
using Bombe;

public class FocusSystem : Disposable, IStepSystem, ISystem {

    public Value<bool> hasFocus { get; private set; }

    public void Initialize( SystemManager manager ) {
        hasFocus = new Value<bool>( true );
    }

    public void Step() {

    }

    public void Dispose() {

    }


}
