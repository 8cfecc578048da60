/*
 * Wraps a character model and its particle effect. SetCharacter stores the model, looks up the
 * ModelAnimation on its child named by CHARA_NAME and keeps the particle system. The other members
 * forward to these three references, so SetCharacter must run before any of them.
 */
using UnityEngine;

public class AR_BaseCharacter
{
    private const string CHARA_NAME		= "doll_chara";
	private const string PARTICLE_NAME	= "eff_glitter";

	private GameObject m_Model;
    private ModelAnimation m_Animation;
    private ParticleSystem m_Particle;

    public AR_BaseCharacter(){
    }

    public GameObject Model
    {
        get{ return m_Model; }
    }
    public ModelAnimation ModelAmimation
    {
        get{ return m_Animation; }
    }

    public void SetCharacter( GameObject setChara, ParticleSystem particle )
    {
        m_Model = setChara;

        Transform tran = m_Model.transform.Find( CHARA_NAME );
        m_Animation = tran.gameObject.GetComponent<ModelAnimation>();

        m_Particle = particle;
    }
    protected void PlayMotion( string motionName )
    {
        m_Animation.playMotion( motionName );
    }

    public float GetParticleTime()
    {
        return m_Particle.time;
    }
    public void AdventEffect()
    {
        m_Particle.Play();
    }

    public void SetActive( bool val )
    {
        m_Model.SetActive( val );
    }
}
