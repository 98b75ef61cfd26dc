using UnityEngine;

/// <summary>
/// Test script that spins an object around the axis of our choice at a speed we specify.
/// </summary>
public class SimpleRotate : MonoBehaviour
{
    /// <summary>
    /// Enum that gives us the choice over which axis we want our object to rotate around.
    /// </summary>
    public enum RotationAxis
    {
        /// <summary>
        /// The x = 0.
        /// </summary>
        x = 0,
        /// <summary>
        /// The y = 1.
        /// </summary>
        y = 1,
        /// <summary>
        /// The z = 2.
        /// </summary>
        z = 2,
    }
    /// <summary>
    /// This is the vector that decides in which local direction out object should rotate.
    /// </summary>
	private Vector3 rotationAxis;

    /// <summary>
    /// The axis.
    /// </summary>
    public RotationAxis axis;
    /// <summary>
    /// Use this to set the speed at which this object will rotate.
    /// </summary>
	public float rotationSpeed;

	/// <summary>
	/// Step mode ignores rotationSpeed, and continuous mode ignores the step fields.
	/// </summary>
	[Header("Step Rotation")]
    /// <summary>
    /// If enabled this rotation will rotate in steps rather than continuously.
    /// </summary>
	public bool stepRotate;
    /// <summary>
    /// The degrees per step.
    /// </summary>
    public float degreesPerStep;
    /// <summary>
    /// The step time.
    /// </summary>
    public float stepTime;
    /// <summary>
    /// The timer.
    /// </summary>
    private float timer;
    #region Methods
	/// <summary>
	/// The unit axis is fixed once in Start, so changing axis later at runtime has no effect.
	/// </summary>
	void Start ()
    {
        switch (axis)
        {
		    case RotationAxis.x:
			rotationAxis = new Vector3 (1f, 0f, 0f);
			break;
		    case RotationAxis.y:
			rotationAxis = new Vector3 (0f, 1f, 0f);
			break;
		    case RotationAxis.z:
			rotationAxis = new Vector3 (0f, 0f, 1f);
			break;
		}
	}

	void Update ()
    {
		// Continuous mode rotates rotationSpeed degrees per second around the local axis,
		// independent of frame rate.
		if (!stepRotate)
			transform.Rotate (rotationAxis * Time.deltaTime * rotationSpeed);
		else {
			// Time is accumulated first, and the step fires on a later frame once the total
			// reaches stepTime. The leftover time is dropped, so steps can drift slightly later
			// than stepTime. With a stepTime of 0 or less, a step fires on every other frame.
			if (timer >= stepTime) {
				Step ();
				timer = 0;
			} else
				timer += Time.deltaTime;
		}
	}

	void Step() {

		// Multiplying by the unit axis routes the whole step onto one axis. For example, for the y
		// axis with 90 degrees per step, this is Rotate(0, 90, 0).
		this.transform.Rotate (rotationAxis.x * degreesPerStep, rotationAxis.y*degreesPerStep, rotationAxis.z*degreesPerStep);
	}
    #endregion

}
