/// <summary>
/// Plain record of one lane occupant: lane index, length, Z position and speed; Player is false
/// unless set later.
/// </summary>
public class Obstacle
{
    public bool Player;
    public int LineID;
    public float Length;
    public float ZPoz;
    public float Speed;

    public Obstacle(int _line_id, float _length, float _z_poz, float _speed)
    {
        LineID = _line_id;
        Length = _length;
        ZPoz = _z_poz;
        Speed = _speed;
    }
}
