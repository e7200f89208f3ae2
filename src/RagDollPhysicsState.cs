public class RagDollPhysicsState
{
    public bool A;

    public bool B;

    public bool C;

    public RagDollPhysicsState(bool a, bool b, bool c)
    {
        A = a;
        B = b;
        C = c;
    }
}
