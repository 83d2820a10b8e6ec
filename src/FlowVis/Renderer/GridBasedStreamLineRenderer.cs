/*
 * Seeds a row of streamlines at even spacing across the image and hands them to a draw model for
 * drawing. calculate picks an Euler or Runge-Kutta builder from the integration mode. It places
 * one seed per grid step on a single row at a tenth of the image height, and has the builder trace
 * a line from each seed. render draws whatever calculate last stored in the draw model, so
 * calculate has to run first and has to run again after any setting changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualC;
using Microsoft.Win32;

using FlowVis;
using FlowVis.Interfaces;
using FlowVis.DrawModels;
using FlowVis.Tools;

namespace FlowVis.Renderer
{
/// <summary>
/// Summary description for GridBasedStreamLineRenderer.
/// </summary>
// Grid Class
public class GridBasedStreamLineRenderer : FlowVis.Interfaces.IRenderer
{
  /// <summary>
  /// Colour modes for StreamlineColorMode; calculate passes the chosen value unchanged to the
  /// streamline builder as its colour mode.
  /// </summary>
  public const byte CONSTANT = 0;

  public const byte PRESSURE = 1;

  public const byte VORTICITY = 2;

  public const byte SPEED = 3;

  /// <summary>
  /// Integration modes for IntegrationMode; calculate uses them to choose between the Euler and
  /// Runge-Kutta builders.
  /// </summary>
  public const byte EULER = 0;

  public const byte RUNGEKUTTA = 1;

  private FlowVis.DrawModels.StreamLineDrawModel m_DrawModel;

  private FlowVis.Tools.StreamLines m_StreamLines;

  // Dataset
  private Dataset m_Dataset;

  private System.Drawing.Color m_HighColor;

  private System.Drawing.Color m_LowColor;

  private float m_ImageWidth;

  private float m_ImageHeight;

  /// <summary>
  /// Seed spacing as a fraction of the image width, not a pixel count; calculate multiplies it by
  /// ImageWidth.
  /// </summary>
  private float m_GridSize;

  private float m_StepSize;

  private byte m_StreamlineColorMode;

  private byte m_IntegrationMode;

  /// <summary>
  /// Stores every setting; m_StreamLines stays null until calculate builds it.
  /// </summary>
  public GridBasedStreamLineRenderer(Color n_HighColor, Color n_LowColor, float n_ImageWidth, float n_ImageHeight, float n_GridSize, float n_StepSize, byte n_StreamlineColorMode, byte n_IntegrationMode, Dataset n_Dataset)
  {
    m_HighColor = new Color();
    m_LowColor = new Color();
    m_HighColor = n_HighColor;
    m_LowColor = n_LowColor;
    m_ImageWidth = n_ImageWidth;
    m_ImageHeight = n_ImageHeight;
    m_GridSize = n_GridSize;
    m_StepSize = n_StepSize;
    m_StreamlineColorMode = n_StreamlineColorMode;
    m_IntegrationMode = n_IntegrationMode;
    m_Dataset = n_Dataset;
    m_DrawModel = new StreamLineDrawModel();
    m_StreamLines = null;
  }

  /// <summary>
  /// Sets only the colours and the draw model; the other fields keep their defaults until the
  /// properties set them.
  /// </summary>
  public GridBasedStreamLineRenderer()
  {
    m_HighColor = new Color();
    m_LowColor = new Color();
    m_DrawModel = new StreamLineDrawModel();
  }

  public virtual void calculate()
  {
    float[] vStart=null;
    float vStep;
    // calculate streamlines
    if (m_IntegrationMode == EULER)
    {
      // Only EULER and RUNGEKUTTA select a builder; any other IntegrationMode leaves m_StreamLines
      // as it was.
      m_StreamLines = new FlowVis.Tools.EulerStreamLines(m_Dataset, m_StepSize,m_ImageWidth,m_ImageHeight, m_HighColor,m_LowColor, 0.0f, 0.0f, m_StreamlineColorMode);
    }
    else if (m_IntegrationMode == RUNGEKUTTA)
    {
      m_StreamLines = new FlowVis.Tools.RungeKuttaStreamLines(m_Dataset, m_StepSize,m_ImageWidth,m_ImageHeight, m_HighColor,m_LowColor, 0.0f, 0.0f, m_StreamlineColorMode);
    }

    // Spacing in pixels: width 500 and GridSize 0.1 give vStep 50, so seeds fall at x = 50, 100,
    // ..., 450, nine in all; the loop only advances when GridSize is positive.
    vStep = m_ImageWidth * m_GridSize;
    for (float i = vStep; i < m_ImageWidth; i = i + vStep)
    {
      // A fresh array for each seed; writing index 2 needs Module.POINT_COORDS of at least three.
      vStart = new float[Module.POINT_COORDS];
      vStart.Initialize();
      vStart[0] = i;
      vStart[1] = m_ImageHeight * 0.1f;
      vStart[2] = 0.0f;
      // In the Runge-Kutta builder this form skips the spacing check against m_GridStructure, so
      // lines from neighbouring seeds may run close together or overlap.
      m_StreamLines.createRandomStreamline(vStart);
    }
    
    // set draw model
    m_DrawModel.SLines = m_StreamLines;
  }

  public virtual void render()
  {
    // start render process
    m_DrawModel.draw();
  }

  public System.Drawing.Color HighColor { get { return m_HighColor; } set { m_HighColor = value; } }

  public System.Drawing.Color LowColor { get { return m_LowColor; } set { m_LowColor = value; } }

  public float ImageWidth { get { return m_ImageWidth; } set { m_ImageWidth = value; } }

  public float ImageHeight { get { return m_ImageHeight; } set { m_ImageHeight = value; } }

  public float GridSize { get { return m_GridSize; } set { m_GridSize = value; } }

  public float StepSize { get { return m_StepSize; } set { m_StepSize = value; } }

  /// <summary>
  /// Settings are read only by calculate, so a change takes effect at the next calculate.
  /// </summary>
  public byte IntegrationMode { get { return m_IntegrationMode; } set { m_IntegrationMode = value; } }

  public byte StreamlineColorMode { get { return m_StreamlineColorMode; } set { m_StreamlineColorMode = value; } }
}
}
