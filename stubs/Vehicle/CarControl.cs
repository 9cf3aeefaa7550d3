// Stand-in for the vehicle physics package: CarControl is a plain kinematic car (it speeds up with
// motorInput, slows with its brakes and by drag, turns by its steer values and drives through its rigidbody's
// velocity); CarVisuals holds the parts the game's scripts move or play.
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;
    public float steerInput;
    public float brakeMax = 1;
    /// <summary>Speed in the game's units: metres a second divided by speedUnit.</summary>
    public float currentSpeed;
    /// <summary>Metres driven.</summary>
    public float carDistance;
    public float maxSpeed = 45;
    public float acceleration = 8;
    public float braking = 25;
    public float drag = 3;
    public float speedUnit = 30;
    /// <summary>Degrees a second per unit of steerInput, and how fast the steer values turn the car.</summary>
    public float steerRate = 20;
    public float assistRate = 2;

    float steerL, steerR;
    float speed;

    public void setSteerL(float value) { steerL = value; }
    public void setSteerR(float value) { steerR = value; }

    void FixedUpdate()
    {
        var dt = Time.deltaTime;
        speed += (motorInput * acceleration - drag) * dt;
        speed -= Mathf.Max(brakeInput, handbrakeInput) * braking * dt;
        speed = Mathf.Clamp(speed, 0, maxSpeed);
        var turn = ((steerL + steerR) / 2 * assistRate + steerInput * steerRate) * dt * Mathf.Min(1, speed);
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + turn, 0);
        rigidbody.velocity = transform.forward * speed;
        currentSpeed = speed / speedUnit;
        carDistance += speed * dt;
    }
}

public class CarVisuals : MonoBehaviour
{
    public Transform MeshFL, MeshFR, MeshRL, MeshRR;
    public ParticleSystem sparksStayEffect;
    public ParticleSystem sparksEffect;
    public ParticleSystem crashEffect;
    public Transform LeftCopMuzzle;
}
