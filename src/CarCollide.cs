/*
 * Handles the player car's collisions. Scraping a road border makes sparks and a sound, slowly
 * drains health, and holds the car flat against the border. Hitting a mob car deals damage that
 * depends on spin and angle, dims the lights at low health, and can end the race. Update saves the
 * velocity that OnCollisionEnter later compares against. Update also ends the game when health
 * runs out.
 */
using UnityEngine;

public class CarCollide : MonoBehaviour
{
    public CarVisuals carvisual;
    public Collider bodyCollider;
    public AudioSource ScratchBodyAudio;

    Vector3 lastRigidBodyVelocity;
    /// <summary>
    /// Never read in this class.
    /// </summary>
    bool continiousSparks;

    int roadlayer;
    int moblayer;
    bool isInScratch = false;
    ComboManager manager;

    bool isTotal;

    public float criticalStrength = 35f;
    public float criticalDot = 0.7f;

    void Awake()
    {
        roadlayer = LayerMask.NameToLayer("RoadBorder");
        moblayer = LayerMask.NameToLayer("MobLayer");
        carvisual.sparksStayEffect.gameObject.SetActive(false);
        carvisual.sparksStayEffect.Stop();

        manager = ComboManager.getInstance();
    }

	void Update() {
	    // Saved in Update, so in OnCollisionEnter it still holds the velocity from before the
	    // physics step that produced the hit.
	    lastRigidBodyVelocity = rigidbody.velocity;

        if (this.isInScratch)
        {
            // While scraping at more than 10 units per second, health drops by 3 per second.
            if (rigidbody.velocity.magnitude > 10)
            {
                var strenght = 3f;
                GamePlayManager.instance.DecHealth(strenght * Time.deltaTime);
            }
        }

        if (DataModel.RaceManager.CurrentRace.Health <= 0 && !GamePlayManager.instance.IsGameOver())
        {
            isTotal = true;

            GamePlayManager.instance.GameOver();
        }
	}

	void OnCollisionStay(Collision collision)
    {
		if (GamePlayManager.instance.IsGameOver()) {
			return;
		}
        var strenght = collision.relativeVelocity.sqrMagnitude;

        if (collision.gameObject.layer == roadlayer)
        {
            // Removes upward velocity, spin and roll so a border contact cannot lift or flip the
            // car.
            var rv = rigidbody.velocity;
            if (rv.y > 0)
            {
                rv.y = 0;
            }
            rigidbody.velocity = rv;

            rigidbody.angularVelocity = Vector3.zero;
            transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0);

            // Also starts the scrape effects if OnCollisionEnter did not already start them.
            if (!this.isInScratch)
            {
                this.isInScratch = true;
                carvisual.sparksStayEffect.gameObject.SetActive(true);
                carvisual.sparksStayEffect.Play();
                ScratchBodyAudio.Play();
            }

			foreach (ContactPoint contact in collision.contacts)
			{
				// Identify which collider is detecting the contact from the list of contact points. 
				if(contact.thisCollider == bodyCollider) {
					carvisual.sparksStayEffect.transform.position = contact.point;
					
					// Rate is the squared relative speed divided by 30, capped at 100. For
					// example, a relative speed of 40 gives 1600 / 30, about 53, and speeds from
					// about 55 upward hit the cap.
					var emission = Mathf.Min(100,(strenght/30));

					carvisual.sparksStayEffect.emissionRate = emission;
				}
			}	
        }
    }

	void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == moblayer)
        {
            manager.breakNearMissCombo();

            var angularVelocity = rigidbody.angularVelocity.sqrMagnitude;
            var sideDot = Vector3.Dot(collision.transform.forward, transform.forward);
            var forwardDot = Vector3.Dot(lastRigidBodyVelocity.normalized, rigidbody.velocity.normalized);
            var upDot = Vector3.Dot(transform.forward, collision.contacts[0].normal);

            // Almost parallel headings with the contact normal facing against the car's forward
            // direction count as a head-on hit. For example, an angular velocity squared of 2
            // becomes 25 + 10 = 35 damage, compared with the minimum of 5 otherwise.
            if (sideDot > 0.8f && upDot < -0.85f) {
                angularVelocity = 25 + angularVelocity * 5f;
            }
            GamePlayManager.instance.DecHealth(Mathf.Max(angularVelocity, 5f));

                if (DataModel.RaceManager.CurrentRace.Health <= 60)
                {
                    GamePlayManager.instance.DisablePlayerLights();
                }

            
            // As in Update, a race already over is not ended and reported again.
            if (DataModel.RaceManager.CurrentRace.Health <= 0 && !GamePlayManager.instance.IsGameOver())
            {
                isTotal = true;

                GamePlayManager.instance.GameOver();
            }

            if (rigidbody.velocity.sqrMagnitude > 4)
            {
                MasterAudio.PlaySoundAndForget("Hit", 1, Time.timeScale);
            }

            // forwardDot below -0.5 means the velocity turned by more than 120 degrees, for
            // example bouncing backwards, which also counts as a total.
            if (!isTotal && forwardDot < -0.5f && !GamePlayManager.instance.IsGameOver())
            {
                isTotal = true;
                GameAnalyticsEvents.ReportCollideTotal();
                GamePlayManager.instance.GameOver();
            }

            if (isTotal)
            {
                if (carvisual != null && carvisual.crashEffect != null)
                {
                    carvisual.crashEffect.transform.position = collision.contacts[0].point;
                    carvisual.crashEffect.Play();
                }
                GameAnalyticsEvents.ReportCarCrash();
            }
            else
            {
                GameAnalyticsEvents.ReportCarCollide();
                if (carvisual != null && carvisual.sparksEffect != null)
                {
            		carvisual.sparksEffect.transform.position = collision.contacts[0].point;
                	carvisual.sparksEffect.Play();
                }
            }
            // Clears the flag so each hit is judged afresh.
            isTotal = false;
        }

        if (collision.gameObject.layer == roadlayer)
        {
            // Touching a road border breaks the near-miss combo and starts the scrape state.
            // OnCollisionExit ends that state.
            isInScratch = true;
            manager.breakNearMissCombo();
            carvisual.sparksStayEffect.gameObject.SetActive(true);
            carvisual.sparksStayEffect.Play();
            ScratchBodyAudio.Play();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.layer == roadlayer)
        {
            isInScratch = false;
            carvisual.sparksStayEffect.Stop();
            ScratchBodyAudio.Stop();
        }
    }
}
