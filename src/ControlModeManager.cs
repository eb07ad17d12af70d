/*
 * Holds the four wheel meshes and four ejector groups of a vehicle and switches between them. One
 * call shows or hides the wheel renderers. The other shows or hides the ejector meshes and starts
 * or stops their particle systems. Awake resolves each ejector group's children by name from its
 * assigned parent, and SetEjectorEnable relies on those lookups having succeeded for all four
 * corners.
 */
using UnityEngine;

public class ControlModeManager : MonoBehaviour
{
	public Transform WheelFL;
	public Transform WheelFR;

	public Transform WheelRL;
	public Transform WheelRR;

	public Transform EjectorParentFL;
	private Transform EjectorFL_1;
	private Transform EjectorFL_2;
	private ParticleSystem EjectorFL_3;

	public Transform EjectorParentFR;
	private Transform EjectorFR_1;
	private Transform EjectorFR_2;
	private ParticleSystem EjectorFR_3;

	public Transform EjectorParentRL;
	private Transform EjectorRL_1;
	private Transform EjectorRL_2;
	private ParticleSystem EjectorRL_3;

	public Transform EjectorParentRR;
	private Transform EjectorRR_1;
	private Transform EjectorRR_2;
	private ParticleSystem EjectorRR_3;

	/// <summary>
	/// Each parent must contain children named Ejector_1, Ejector_2 and Ejector_PSQ, the last with
	/// a ParticleSystem; an unassigned parent leaves its corner's three fields null.
	/// </summary>
	void Awake()
	{
		if (EjectorParentFL)
		{
			EjectorFL_1 = EjectorParentFL.Find("Ejector_1");
			EjectorFL_2 = EjectorParentFL.Find("Ejector_2");
			EjectorFL_3 = EjectorParentFL.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
		}

		if (EjectorParentFR)
		{
			EjectorFR_1 = EjectorParentFR.Find("Ejector_1");
			EjectorFR_2 = EjectorParentFR.Find("Ejector_2");
			EjectorFR_3 = EjectorParentFR.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
		}

		if (EjectorParentRL)
		{
			EjectorRL_1 = EjectorParentRL.Find("Ejector_1");
			EjectorRL_2 = EjectorParentRL.Find("Ejector_2");
			EjectorRL_3 = EjectorParentRL.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
		}

		if (EjectorParentRR)
		{
			EjectorRR_1 = EjectorParentRR.Find("Ejector_1");
			EjectorRR_2 = EjectorParentRR.Find("Ejector_2");
			EjectorRR_3 = EjectorParentRR.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
		}
	}

    /// <summary>
    /// Toggles only the Renderer on each wheel Transform, so colliders and scripts on the wheels
    /// keep working; all four wheel fields must be assigned.
    /// </summary>
    public void SetWheelEnable(bool b)
    {
        WheelFL.GetComponent<Renderer>().enabled = b;
        WheelFR.GetComponent<Renderer>().enabled = b;
        WheelRL.GetComponent<Renderer>().enabled = b;
        WheelRR.GetComponent<Renderer>().enabled = b;
    }

    public void SetEjectorEnable(bool b)
    {
        EjectorFL_1.GetComponent<Renderer>().enabled = b;
        EjectorFL_2.GetComponent<Renderer>().enabled = b;

        EjectorFR_1.GetComponent<Renderer>().enabled = b;
        EjectorFR_2.GetComponent<Renderer>().enabled = b;

        EjectorRL_1.GetComponent<Renderer>().enabled = b;
        EjectorRL_2.GetComponent<Renderer>().enabled = b;

        EjectorRR_1.GetComponent<Renderer>().enabled = b;
        EjectorRR_2.GetComponent<Renderer>().enabled = b;

        // Particles are played or stopped to match the mesh visibility set above, for all four
        // corners together.
        if(b)
        {
            EjectorFL_3.Play();
            EjectorFR_3.Play();
            EjectorRL_3.Play();
            EjectorRR_3.Play();
        }else
        {
            EjectorFL_3.Stop();
            EjectorFR_3.Stop();
            EjectorRL_3.Stop();
            EjectorRR_3.Stop();
        }
    }
}
