<?xml version="1.0" encoding="utf-8"?>
<Model Name="Customers" Localizable="false" Language="" xmlns="http://schemas.ilog.com/Rules/1.1/BusinessModel">
  <Types>
    <Class Name="ILOG.Rules.Tests.Customer">
      <Properties>
        <Property Name="Visible">true</Property>
      </Properties>
      <BaseType TypeRef="System.Object" />
      <Members>
        <Property Name="Name">
          <Properties>
            <Property Name="Visible">true</Property>
          </Properties>
          <DeclaredType TypeRef="System.String" />
          <Get Name="get_Name">
            <Properties>
              <Property Name="Visible">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.String" />
          </Get>
          <Set Name="set_Name">
            <Properties>
              <Property Name="Visible">true</Property>
              <Property Name="UpdateObjectState">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Void" />
            <Parameters>
              <Parameter Name="value" TypeRef="System.String" />
            </Parameters>
          </Set>
        </Property>
        <Property Name="Age">
          <Properties>
            <Property Name="Visible">true</Property>
          </Properties>
          <DeclaredType TypeRef="System.Int32" />
          <Get Name="get_Age">
            <Properties>
              <Property Name="Visible">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Int32" />
          </Get>
          <Set Name="set_Age">
            <Properties>
              <Property Name="Visible">true</Property>
              <Property Name="UpdateObjectState">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Void" />
            <Parameters>
              <Parameter Name="value" TypeRef="System.Int32" />
            </Parameters>
          </Set>
        </Property>
        <Property Name="Category">
          <Properties>
            <Property Name="Visible">true</Property>
          </Properties>
          <DeclaredType TypeRef="System.String" />
          <Get Name="get_Category">
            <Properties>
              <Property Name="Visible">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.String" />
          </Get>
          <Set Name="set_Category">
            <Properties>
              <Property Name="Visible">true</Property>
              <Property Name="UpdateObjectState">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Void" />
            <Parameters>
              <Parameter Name="value" TypeRef="System.String" />
            </Parameters>
          </Set>
        </Property>
        <Property Name="Discount">
          <Properties>
            <Property Name="Visible">true</Property>
          </Properties>
          <DeclaredType TypeRef="System.Int32" />
          <Get Name="get_Discount">
            <Properties>
              <Property Name="Visible">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Int32" />
          </Get>
          <Set Name="set_Discount">
            <Properties>
              <Property Name="Visible">true</Property>
              <Property Name="UpdateObjectState">true</Property>
            </Properties>
            <DeclaredType TypeRef="System.Void" />
            <Parameters>
              <Parameter Name="value" TypeRef="System.Int32" />
            </Parameters>
          </Set>
        </Property>
      </Members>
    </Class>
  </Types>
</Model>