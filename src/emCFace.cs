using UnityEngine;

//--表情の番号（C_Face の添字）--//
public enum emCFace
{
    Ft_01,      //真面目
    Ft_02,      //照れ
    Ft_03,      //ちょい照れ
    Ft_04,      //口開き
    Ft_05,      //笑顔
    Ft_06,      //怒り
    Ft_07,      //怒り２
    Ft_08,      //ジト目
    Ft_09,      //目つむり
    Ft_10,      //笑顔
}
