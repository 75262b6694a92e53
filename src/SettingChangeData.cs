/*
 * Renders one row of a settings menu, with each public method being a layout variant that a list
 * page such as Page_Config calls for a row when it redraws. Every method either hides the row by
 * setting the CanvasGroup alpha on this GameObject to 0, or shows it at alpha 1 and sets its texts
 * and selection state. For the chosen row the imgSelect highlight is switched on and the text
 * usually turns yellow. Most layouts also start or stop the TestScroll on goMask, and on a screen
 * exactly 384 pixels wide they tell the TextGradient on the name text which state to draw. A
 * hidden row keeps whatever text and highlight it last had.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 菜单选择项更改.
/// 目前用三种布局：
/// 1.只显示选项
/// 2.显示选项和末尾的选择结果（数据）
/// 3.显示序号、选项和末尾的选择结果（数据）
/// </summary>
public class SettingChangeData : MonoBehaviour
{
    #region  按键绑定页面其它设备的Imgae引用
    /// <summary>
    /// Each method switches this highlight on or off only when its active state differs from the
    /// one wanted.
    /// </summary>
    public Image imgSelect;
    /// <summary>
    /// imgUser is read only by ChangeDataForKeyboardCoinfg, and txtUser only by that method and
    /// ChangeDataForJoypadConfig.
    /// </summary>
    public Image imgUser;
    public Text txtUser;
    #endregion

    public Text txtIndex;
    /// <summary>
    /// The int-index name-only layout and the keyboard layout clear this to empty white text.
    /// </summary>
    public Text txtSelected;
    public Text txtSettingName;

    
    #region  按键设定页面手柄按键提示         
    /// <summary>
    /// Every method that scrolls text calls goMask.GetComponent, so goMask must be assigned for
    /// those rows. The TestScroll component on it is optional.
    /// </summary>
    public GameObject goMask;
    /// <summary>
    /// ChangeDataForJoypadSet picks a sprite from this array by the number parsed from its select
    /// argument.
    /// </summary>
    public Sprite[] JoypadTipsGroup;
    /// <summary>
    /// The int-index ChangeData overloads and ChangeDataForJoypadSet use JoypadTips without a null
    /// check, so rows using those layouts need it assigned. Only the first overload tolerates it
    /// being missing.
    /// </summary>
    public Image JoypadTips;
    #endregion
    
    //处理通用选项
    public void ChangeData(bool isShow,bool isSelect,string settingName,int ColourType=0)
    {
        Color newcolor=Color.white;
 
        switch(ColourType)
        {
            case 1: //菜单和字母 设置页面
                newcolor=Color.red;
                break;
            case 2:
                newcolor=Color.green;
                break;
            default:
                newcolor=Color.white;
                break;
        }
        
        if (isShow)
        {
            GetComponent<CanvasGroup>().alpha = 1f;
            txtSettingName.text = settingName;
           
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color=Color.yellow;
                        
                // The gradient is applied only when the screen is exactly 384 pixels wide, and
                // only if the name text carries a TextGradient component.
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                txtSettingName.color = newcolor;

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }
            // Hides the joypad icon that ChangeDataForJoypadSet switches on, so it does not show
            // in this layout.
            if(JoypadTips!=null)
            {
                if(JoypadTips.gameObject.activeSelf)
                {
                    JoypadTips.gameObject.SetActive(false);  
                }
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
        
    }
    //处理其它页面布局
    public void ChangeData(bool isShow, bool isSelect, int index, string settingName)
    {

        if (isShow)
        {
            if(JoypadTips.gameObject.activeSelf)
            {
                 JoypadTips.gameObject.SetActive(false);
            }
            GetComponent<CanvasGroup>().alpha = 1f;
            txtSettingName.text = settingName;
            txtIndex.text = "";
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }
                
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  

            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                txtSettingName.color = Color.white;
                txtIndex.color = Color.white;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }

            txtSelected.text = "";
            txtSelected.color = Color.white;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
    //处理蜂鸣器特殊布局：居中文本（没有图标）
    public void ChangeData(bool isShow, bool isSelect, int index, string settingName,Color newcolor)
    {
        if (isShow)
        {
            if(JoypadTips.gameObject.activeSelf)
            {
                 JoypadTips.gameObject.SetActive(false);
            }
            GetComponent<CanvasGroup>().alpha = 1f;
            txtSettingName.text = settingName;
            txtIndex.text = "";
            txtIndex.color =newcolor; 
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
                
                
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                txtSettingName.color = newcolor;
                txtIndex.color = newcolor;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }

        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
    //更改数据
    public void ChangeData(bool isShow, bool isSelect, int index, string settingName, string select, string lastSelect)
    {

        if (isShow)
        {
            if(JoypadTips.gameObject.activeSelf)
            {
                 JoypadTips.gameObject.SetActive(false);
            }
            GetComponent<CanvasGroup>().alpha = 1f;

            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }
                
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
               txtSettingName.color = Color.white;
               txtIndex.color = Color.white;

               //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                { 
                    testScroll.StopScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }
            
            txtIndex.text = "";
                        
            // An unchanged value, or any value on a 384-wide screen, is shown as plain text.
            // Otherwise the value is wrapped in a green rich-text tag. Example: name Volume,
            // select 5, lastSelect 3 gives Volume: followed by 5 in green.
            if (select.Equals(lastSelect) || Screen.width==384)
            {
                txtSettingName.text = settingName + ": " + select;
            }
            else
            {
                txtSettingName.text = settingName + ": <color=\"#00FF00\">" + select + "</color>";
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
   

    //有锁定的情况下 更改数据
    public void ChangeData(bool isShow, bool isSelect, bool isLock, int index, string settingName, string select, string lastSelect)
    {
        if (isShow)
        {
            if(JoypadTips.gameObject.activeSelf)
            {
                 JoypadTips.gameObject.SetActive(false);
            }
            GetComponent<CanvasGroup>().alpha = 1f;
            txtIndex.text = "";
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
                
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
                
            }

            // A locked row is grey with plain text, whatever its selection. An unlocked row on a
            // 384-wide screen gets plain text with no colour set here. Otherwise rich-text tags
            // colour both label and value: the label is yellow when selected and white when not,
            // and the value is green whenever select differs from lastSelect. select must not be
            // null.
            if (isLock)
            {
                txtSettingName.color = Color.gray;
                txtIndex.color = Color.gray;

                txtSettingName.text = settingName + ": " + select;
            }
            else
            {
                if(Screen.width==384)
                {
                 txtSettingName.text = settingName + ": " + select;   
                }
                else
                {
                    if (isSelect)
                    {
                        if (select.Equals(lastSelect))
                        {
                            txtSettingName.text = "<color=\"#FFFF00\">" + settingName + ": </color>" + "<color=\"#FFFF00\">" + select + "</color>";
                            txtIndex.color = Color.yellow;
                        }
                        else
                        {
                            txtSettingName.text = "<color=\"#FFFF00\">" + settingName + ": </color>" + "<color=\"#00FF00\">" + select + "</color>";
                            txtIndex.color = Color.yellow;
                        }
                    }
                    else
                    {
                        if (select.Equals(lastSelect))
                        {
                            txtSettingName.text = "<color=\"#FFFFFF\">" + settingName + ": </color>" + "<color=\"#FFFFFF\">" + select + "</color>";
                            txtIndex.color = Color.white;
                        }
                        else
                        {
                            txtSettingName.text = "<color=\"#FFFFFF\">" + settingName + ": </color>" + "<color=\"#00FF00\">" + select + "</color>";
                            txtIndex.color = Color.white;
                        }
                    }
                }
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
    
        //修改按键选项布局、颜色
    public void ChangeDataForJoypadSet(bool isShow, bool isSelect, int index, string settingName, string select, string lastSelect)
    {
        if (isShow)
        {
            if(!JoypadTips.gameObject.activeSelf)
            {
                JoypadTips.gameObject.SetActive(true);
            }
            GetComponent<CanvasGroup>().alpha = 1f;

            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
               txtSettingName.color = Color.white;
               txtIndex.color = Color.white;

               //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }
            
            txtIndex.text = "";            
            //动态更换配置菜单按键绑定菜单
            txtSettingName.text = settingName + ": ";

            // On a 384-wide screen the label ends in a run of spaces instead of a single space.
            if(Screen.width==384)
            {
              txtSettingName.text = settingName + ":               ";  
            }

            // The incoming index is overwritten here. If select does not parse, TryParse sets
            // index to 0 and the first sprite is used. A parsed number outside JoypadTipsGroup
            // throws. Example: select "3" shows JoypadTipsGroup[3].
            int.TryParse(select, out index);

            JoypadTips.sprite = JoypadTipsGroup[index];
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
    
    //币值管理选项布局
    public void ChangeDataForCoinMgr(bool isShow, bool isSelect, string settingName)
    {
        if(isShow)
        {
         GetComponent<CanvasGroup>().alpha=1f;

         txtSettingName.text = settingName;

         if(isSelect)
         {
             if(!imgSelect.gameObject.activeSelf)    
             {
                imgSelect.gameObject.SetActive(true); 
            }
              txtSettingName.color = Color.black;
         }             
         else
         {
            if(imgSelect.gameObject.activeSelf)    
            {
                 imgSelect.gameObject.SetActive(false);
            }
             txtSettingName.color = Color.white;
         }  
        }
         else
        {
            GetComponent<CanvasGroup>().alpha=0f;
        }
    }
    //帅键管理选项布局：序号、用户图标和选项
    public void ChangeDataForKeyboardCoinfg(bool isShow, bool isSelect, bool isUser, int index, string settingName,string strUser,int ColourType=0)
    {
        Color newcolor=Color.white;
        switch(ColourType)
        {
            case 1: //菜单和字母 设置页面
                newcolor=Color.red;
                break;
            case 2: //按键设定按键值
                newcolor=Color.green;
                break;
            case 3: //帅键管理 币值折算
                newcolor=Color.black;
                break;
            default:
                newcolor=Color.white;
                break;
        }


        if (isShow)
        {
            if(imgUser!=null)
            { 
               if(isUser)
               {
                   imgUser.gameObject.SetActive(true);
               }
               else
               {
                 imgUser.gameObject.SetActive(false); 
               }
            }
           

            GetComponent<CanvasGroup>().alpha = 1f;
            txtSettingName.text = settingName;
            // Pads to at least two digits: 7 becomes 07, while 12 and 123 stay as they are.
            txtIndex.text = index.ToString().PadLeft(2, '0');
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;
                txtUser.text = strUser;

                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  
                
                
            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                txtSettingName.color = newcolor;
                txtIndex.color = newcolor;
                
                txtUser.text = "";

                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }
                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }

            txtSelected.text = "";
       
            txtSelected.color = Color.white;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
        
    }
    //游戏设置二级页面->按键绑定->所有其它页面除了帅键管理
    public void ChangeDataForJoypadConfig (bool isShow, bool isSelect, int index, string settingName, string strUser)
    {
        if (isShow)
        {
            GetComponent<CanvasGroup>().alpha = 1f;
            txtSettingName.text = settingName;
            txtIndex.text = "";
            if (isSelect)
            {
                if (!imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(true);
                }
                txtSettingName.color = Color.yellow;
                txtIndex.color = Color.yellow;
                txtUser.text = strUser;

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StartScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_select();
                    }
                }  

            }
            else
            {
                if (imgSelect.gameObject.activeSelf)
                {
                    imgSelect.gameObject.SetActive(false);
                }
                txtSettingName.color = Color.white;
                txtIndex.color = Color.white;
                txtUser.text = "";

                //设置项滚动歌词.
                TestScroll testScroll = goMask.GetComponent<TestScroll>();
                if (testScroll != null)
                {
                    testScroll.StopScrollMask();
                }

                if(Screen.width==384)
                {
                    TextGradient textGradient=txtSettingName.GetComponent<TextGradient>();
                    if(textGradient!=null)
                    {
                        textGradient.SetColour_unselect();
                    }
                }  
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
}
