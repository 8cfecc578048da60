/*
 * Draws a debug GUI that labels the scene, offers a button back to the title scene and, when
 * m_Stage carried a StageCtrl at start, a Hide button that flips the stage's hidden state on each
 * press.
 */
using UnityEngine;

public class ARDummyScene : MonoBehaviour
{
    public GameObject m_Stage;
    private StageCtrl m_StageCtrl;
    
    private void Start()
    {
        if( m_Stage != null ){
            m_StageCtrl = m_Stage.GetComponent<StageCtrl>();
        }
    }

    private void Update()
    {
    }

    private void OnGUI()
    {
        GUI.Label( new Rect( 20, 20, 100, 50 ), "AR Scene" );
        
        Rect rect = new Rect();
        rect.width	= 100;
        rect.height	= 50;
        // Both buttons sit right of and below centre: on a 1280x720 screen x = 640-50+500 = 1090
        // and y = 576-25+70 = 621, and Hide is drawn 60 pixels higher.
        rect.x		= Screen.width/2 - rect.width/2;
        rect.y		= Screen.height/1.25f - rect.height/2;

        rect.y		+= 70;
        rect.x		+= 500;


        if( GUI.Button( rect, "Back NextScene1" ) ){
            SceneManager.changeScene(SceneManager.enumScene.TITLE);
        }
        
        if( m_StageCtrl != null )
        {
            rect.y		-= 60;
            if( GUI.Button( rect, "Hide" ) ){
                m_StageCtrl.Hide( !m_StageCtrl.isHide );
            }
        }
    }
}
