/*
 * Builds a default driving-test scenario description from nested private classes and enums,
 * serializes it to JSON with Newtonsoft.Json, then parses the JSON back into a dictionary of
 * top-level keys. For each key that matches a TypeTOInt member name, it logs that member's number.
 * Since enums are serialized without a string converter, the JSON holds their integer values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestSystemInfo : MonoBehaviour
{
    /// <summary>
    /// Member names match the TestSystem property names exactly; this is what lets Start map
    /// serialized keys to numbers. Renaming either side silently stops the match.
    /// </summary>
    private enum TypeTOInt //所有枚举类型
    {
        carType = 1,
        externalEnvironment = 2,
        trafficParticipant = 3,
        drivingTask = 4,
    }
    //常规数据采集序列, 斜穿序列，横穿对向，鬼探头，前前车
    private enum DrivingTask//（1）行驶任务：重建行驶轨迹；障碍物和汽车的交互行为；
    {
        常规数据采集,
        斜穿,
        横穿对向,
        鬼探头,
        前前车,
    }
    private class TestSystem
    {
        /// <summary>
        /// Not initialized, so it holds the first member, value 0, and serializes as 0.
        /// </summary>
        public DrivingTask drivingTask { get; set; }
        public CarType carType { get; set; } = new CarType();
        public ExternalEnvironment externalEnvironment { get; set; } = new ExternalEnvironment();
        public TrafficParticipant trafficParticipant { get; set; } = new TrafficParticipant();
    }



    //（2）EGO_VEHICLE：车辆本身的动作状态
    //1.运动状态
    //2.所属类型
    private enum Velocityinterval
    {
        /// <summary>
        /// Starting at 1 numbers the rest 2 to 6, so this enum has no zero member, and Vel30_50 is
        /// 3.
        /// </summary>
        Vel0 = 1,
        Vel10_30,
        Vel30_50,
        Vel60_80,
        Vel90_120,
        Vel_universality,
    }
    private enum UniversalityMotion
    {
        universality,
    }
    private class CarType
    {
        public Velocityinterval velocityinterval { get; set; } = Velocityinterval.Vel30_50;

        /// <summary>
        /// Left null because no object is created, so it serializes as null.
        /// </summary>
        public StateofMotion stateofMotion { get; set; }

        public UniversalityMotion universalityMotion { get; set; }
    }
    //运动状态类
    private class StateofMotion
    {
        //纵向运动
        public LongitudinalMotion longitudinalMotion { get; set; }

        //横向运动
        public LateralMotion lateralMotion { get; set; }

        //通用
        public UniversalityMotion universalityMotion { get; set; }
    }
    private enum LongitudinalMotion
    {
        跟随,
        加减速,
        减速刹停,
    }
    private enum LateralMotion
    {
        左右转向,
        掉头,
        切入切出,
    }

    //（3）EXTERNAL_ENVIRONMENT：被测车辆外界环境
    //1.GEOMETRIC&TOPOGRAPHIC需要基础设施可以表现出呈现范围
    //2.ROAD_ATTRIBUTES
    //3.TRAFFIC_STATES
    //4.METEOROLOGICAL_CONDITIONS
    //5.SPECIFIC_LOCAL_CONDITIONS
    //6.INFRASTRUCTURE_CONDITIONS（转入基础设施）
    private class ExternalEnvironment
    {
        /// <summary>
        /// Enum properties without an initializer default to their first member, for example 平直道路.
        /// </summary>
        public RoadGeometry roadGeometry { get; set; } //几何拓扑类

        public RoadFacility roadFacilities { get; set; } //道路设施

        public TrafficState trafficState { get; set; } //交通状态

        public UniversalityEnvironment universalityEnvironment { get; set; } //通用环境标识

        /// <summary>
        /// These classes expose public fields; Json.NET serializes public fields as well as
        /// properties, so they still appear in the JSON, with EnvironmentTemperature as 0.
        /// </summary>
        public MeteorologicalCondition meteorologicalCondition { get; set; } = new MeteorologicalCondition(); //气象条件 
        public RoadType roadType { get; set; } = new RoadType(); //特殊路段
    }


    private enum RoadGeometry //几何路面信息
    {
        平直道路,
        弯道,
        坡道,
    }
    private enum RoadFacility //道路设施
    {
        交通信号灯,
        金属格栅,
        金属井盖,
        悬高物体,
        混合通用场景,
    }
    private enum TrafficState //交通状态
    {
        车流稀疏,
        畅通,
        拥堵,
        变化交通情况
    }
    private enum UniversalityEnvironment
    {
        Universality,
    }
    private class MeteorologicalCondition //气象环境
    {
        public float EnvironmentTemperature;
        public LightCondition lightCondition;
        public WeatherSituation weatherSituation;
    }
    private enum LightCondition
    {
        白天,
        夜晚
    }
    private enum WeatherSituation
    {
        晴天,
        阴天,
        大雾,
        小雾,
        大雨,
        小雨,
        雨加积水,
        大雪,
        小雪,
        雪加积雪,
    }


    private class RoadType //特殊路段
    {
        public RoadStatus roadStatus;
        public SpecialSection specialSection;
    }
    private enum RoadStatus
    {
        UrbanRoad, //1.城市道路：低速，三叉路口、多叉路口、环形道路、隧道、桥梁 2.城市高速：高速
        ExpressWay,
    }
    private enum SpecialSection
    {
        三叉路口,
        多叉路口,
        环形道路,
        隧道,
        桥梁,
        匝道,
        地下停车场,
    }


    //       （4）OTHER_TRAFFIC_PARTICIPANTS：智能网联汽车本车与周围的交通参与者状态

    private class TrafficParticipant
    {
        /// <summary>
        /// Both obstacle objects are created up front, so they serialize as objects whose enum
        /// values are 0 rather than as null.
        /// </summary>
        public StationaryObstacle stationaryObstacle { get; set; } = new StationaryObstacle();

        public DynamicObstacle dynamicObstacle { get; set; } = new DynamicObstacle();
    }
    //1.GVT(Generic vehicle type)通用车辆类型
    //2.静态障碍物
    //3.动态障碍物
    //4.事件类型符号（特殊，自定义）

    private class StationaryObstacle
    {
        public GVT S_gVT { get; set; }
        public Obstacle S_Obstacle { get; set; }
    }
    private class DynamicObstacle
    {
        public GVT D_gVT { get; set; }
        public Obstacle D_Obstacle { get; set; }
    }
    private enum GVT
    {
        货车,
        大巴,
        小汽车,
        特殊车辆,
        混合车辆,
    }
    private enum Obstacle
    {
        //障碍物
        行人,
        两轮车,
        其他障碍物,
        混合场景,

    }

    private void Awake()
    {
        Debug.Log("abc" + 12345677);
    }
    void Start()
    {
        var testSystem = new TestSystem();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // carType is set by its property initializer, so this branch runs; logging the enum prints
        // its name, Vel30_50, not 3.
        if (testSystem.carType != null)
        {
            builder.Append("carType-");
            Debug.Log(testSystem.carType.velocityinterval);
        }

        string obj = Newtonsoft.Json.JsonConvert.SerializeObject(testSystem);

        Debug.Log(obj);

        // Only the top-level names become keys; nested objects stay as Json.NET token values and
        // are not examined.
        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(obj);

        // Each key is compared with every TypeTOInt name, case-sensitively; for example, the key
        // "carType" matches and logs "1-", while a key with no matching name logs nothing.
        foreach (string s in data.Keys)
        {
            foreach (TypeTOInt item in Enum.GetValues(typeof(TypeTOInt)))
            {

                var str = item.ToString();
                if (s.Equals(str))
                {
                    Debug.Log(((int)item).ToString() + "-");
                }
            }
        }
    }
}
