// Stand-in for the vehicle physics package: CarControl holds the car's inputs and state, and
// CarVisuals the parts the game's scripts move or play.
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;
    public float steerInput;
    public float brakeMax = 1;
    public float currentSpeed;
    public float carDistance;
    public float steerL;
    public float steerR;

    public void setSteerL(float value) { steerL = value; }
    public void setSteerR(float value) { steerR = value; }
}

public class CarVisuals : MonoBehaviour
{
    public Transform MeshFL, MeshFR, MeshRL, MeshRR;
    public ParticleSystem sparksStayEffect;
    public ParticleSystem sparksEffect;
    public ParticleSystem crashEffect;
    public Transform LeftCopMuzzle;
}
