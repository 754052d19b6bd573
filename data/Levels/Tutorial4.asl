<?xml version="1.0" encoding="utf-8"?>
<LevelData xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema" DataArray="4 1 1 1 1 1 1 1 0 1 1 1 0">
  <Name>#LEVEL#TUTORIAL#LEVEL4</Name>
  <Description>#LEVEL#TUTORIAL#LEVEL4#DESC</Description>
  <Energy>1</Energy>
  <Content>
    <anyType xsi:type="Shapes" shapeType="T" shapeQuantity="1">
      <shapeColor><r>0.9</r><g>0.3</g><b>0.7</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="LITTLEL" shapeQuantity="1">
      <shapeColor><r>0.3</r><g>0.9</g><b>0.4</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="DOUBLE" shapeQuantity="1">
      <shapeColor><r>1</r><g>0.8</g><b>0.2</b><a>1</a></shapeColor>
    </anyType>
    <anyType xsi:type="Shapes" shapeType="POINT" shapeQuantity="1">
      <shapeColor><r>0.9</r><g>0.9</g><b>0.9</b><a>1</a></shapeColor>
    </anyType>
  </Content>
</LevelData>
