/*
 * A timeline entry parsed from a row of strings: field 0 is the id, fields 1 to 6 fill a new
 * ExpressionConfigVO, and field 7 is the time.
 */
using UnityEngine;
using System;

public class AnimationTimeLineVO {

    public int id;
    public float time;

    public ExpressionConfigVO expressionConfigVO;

    public bool isApply;

    public void parse(String[] str){

        id = int.Parse(str[0]);

        expressionConfigVO = new ExpressionConfigVO();

        expressionConfigVO.name = str[1];
        expressionConfigVO.bundle = str[2];
        expressionConfigVO.url = str[3];
        expressionConfigVO.type = str[4];
        expressionConfigVO.part = str[5];
        expressionConfigVO.direction = str[6];
        time = Single.Parse(str[7]);

    }
}
