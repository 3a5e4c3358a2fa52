/*
 * Defines the contract for editable shapes: drawing onto a DrawContext with a highlight mark,
 * adding control points to a caller's list, and reshaping through grip moves, drags or matrix
 * transforms, plus a layer status.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace DrawShape
{
    #region 图形基本交互接口  层
    public interface IShape
    {
        //克隆自身
        IShape Clone();

        //根据画布绘制自身  以及当前图形高亮标识
        void Draw(DrawContext g, Object mark,bool isDraw = true, bool drawWZ = true);

        //获取图形的所有控制点
        void GetGrip(List<Grip> grips);

        //移动图形的某个控制片
        void MoveGrip(Grip g, float x, float y);

        //拖动图形
        void Drag(float x, float y, Object mark);

        //矩阵变换图形
        void Transform(Matrix matrix);

        /// <summary>
        /// 0:图层正常
        /// 1：图层隐藏
        /// 2：图层锁定
        /// </summary>
        int Status { set; get; }
    }
    #endregion
}
